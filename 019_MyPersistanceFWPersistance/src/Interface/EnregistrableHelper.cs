/*
 * Connects objects that load and save through keyed groups to the compressed binary form:
 * decompresses before Charger and compresses after Enregistrer.
 */
using MyException.FW.Classe;

using MyPersistance.FW.Persistance.Classe;

namespace MyPersistance.FW.Persistance.Interface
{
    public static class EnregistrableHelper
    {
        #region Méthodes Publiques

        public static RetourAvecListErreur Charger(this IEnregistrable objet, GroupePersistantBinaire groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
        {
            // An empty binary skips loading and returns a new RetourAvecListErreur. Otherwise the
            // whole tree is rebuilt, and its root must be a keyed group.
            return groupe.IsEmpty()
                ? new RetourAvecListErreur()
                : objet.Charger(groupe.ToGroupePersistantDico(), args, isChargerDepuisGray);
        }

        public static GroupePersistantBinaire Enregistrer(this IEnregistrable objet, EnumEnregistrerArgs args)
        {
            if (objet is null)
            {
                return GroupePersistantBinaire.Empty;
            }

            // The root group is keyed with the object's own Cle, and the object writes into it
            // before compression.
            var groupe = new GroupePersistantDico(objet.Cle);
            objet.Enregistrer(groupe, args);
            return groupe.ToGroupePersistantBinaire();
        }

        #endregion
    }
}
