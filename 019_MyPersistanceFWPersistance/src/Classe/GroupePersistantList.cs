/*
 * An ordered list of persisted children where keys may repeat, the list counterpart of the keyed
 * group. Adding never replaces a child, and Clone copies each child through its own Clone into a
 * new list with the same key.
 */
using System.Collections;
using System.Collections.Generic;

using MyPersistance.FW.Persistance.Interface;

namespace MyPersistance.FW.Persistance.Classe
{
    /// <summary>
    /// Children in order, keys may repeat.
    /// </summary>
    public sealed class GroupePersistantList(string cle, int capacity) : DonneePersistanteBase(cle), IGroupePersistance
    {
        /// <summary>
        /// capacity only presizes the list; Count starts at zero.
        /// </summary>
        private readonly List<DonneePersistanteBase> _Donnees = new(capacity);

        public GroupePersistantList(string cle) : this(cle, 0)
        {
        }

        public int Count => _Donnees.Count;

        public override bool IsProprieteAttribut => false;

        public void Add(DonneePersistanteBase donnee) => _Donnees.Add(donnee);

        /// <summary>
        /// Key first, unlike GroupePersistantDico.AjouterValeur.
        /// </summary>
        public void AjouterValeur(string cle, string valeur) => Add(new ProprieteString(cle, valeur));

        public IEnumerator<DonneePersistanteBase> GetEnumerator() => _Donnees.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override DonneePersistanteBase Clone()
        {
            // Presized to the current count, so the copy does not grow while it fills.
            var clone = new GroupePersistantList(Cle, Count);
            foreach (var donnee in this)
            {
                clone.Add(donnee.Clone());
            }
            return clone;
        }
    }
}
