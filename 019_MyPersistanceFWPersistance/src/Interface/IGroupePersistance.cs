/*
 * A collection of persisted data that has a Cle, can be counted and enumerated, and can be added
 * to.
 */
using System.Collections.Generic;

using MyPersistance.FW.Persistance.Classe;

namespace MyPersistance.FW.Persistance.Interface
{
    public interface IGroupePersistance : IEnumerable<DonneePersistanteBase>
    {
        string Cle { get; }

        int Count { get; }

        void Add(DonneePersistanteBase donnee);
    }
}
