/*
 * An object with a Cle that loads itself from a GroupePersistantDico, returning the errors it
 * meets, and saves itself into one.
 */
using MyException.FW.Classe;

using MyPersistance.FW.Persistance.Classe;

namespace MyPersistance.FW.Persistance.Interface
{
    public interface IEnregistrable
    {
        string Cle { get; }

        RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray);

        void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args);
    }
}
