namespace MyUpdater.BI.MyEnum
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VallaRix.FW.Classe;

    using MyTranslation.FW;

    /// <summary>
    /// Classe d'extension de EnumProduitManager
    /// </summary>
    public static partial class EnumProduitManagerHelper
    {
        #region Méthodes publiques

        /// <summary>
        /// Renvoi les produits Business Evolution
        /// </summary>
        /// <returns>Énumérable des produits Business Evolution</returns>
        public static IEnumerable<EnumProduitManager> GetProduitsBE()
        {
            // Every member of EnumProduitManager is returned, unfiltered, in ascending numeric
            // order. A member added to that enum is therefore returned here as a Business
            // Evolution product.
            foreach (EnumProduitManager enumProduitManager in Enum.GetValues(typeof(EnumProduitManager)))
            {
                yield return enumProduitManager;
            }
        }

        /// <summary>
        /// Donne le nom de l'identifiant correspondant au produit
        /// </summary>
        /// <param name="enumProduitManager">Informe le produit dont on veut l'identifiant</param>
        /// <returns>Retourne le nom de l'identifiant du produit</returns>
        public static string ToIdentifiantProduit(this EnumProduitManager enumProduitManager)
        {
            // These strings duplicate what EnumProduit.ToIdentifiantProduit returns for the
            // matching products and must stay identical to them, including the casing of
            // "BE_Datarun".
            switch (enumProduitManager)
            {
                case EnumProduitManager.Administrator:
                    return "BE_Administrateur";

                case EnumProduitManager.Builder:
                    return "BE_Builder";

                case EnumProduitManager.Data:
                    return "BE_Data";

                case EnumProduitManager.Page:
                    return "BE_Page";

                case EnumProduitManager.Server:
                    return "BE_Server";

                case EnumProduitManager.Center:
                    return "BE_Center";

                case EnumProduitManager.Messenger:
                    return "BE_Messenger";

                case EnumProduitManager.DataRun:
                    return "BE_Datarun";

                default:
                    // Unlisted values throw InterneException here, whereas the EnumProduit version
                    // throws ArgumentOutOfRangeException.
                    throw new InterneException($"{nameof(EnumProduitManagerHelper)}.{nameof(ToIdentifiantProduit)}, enumProduit non géré :{enumProduitManager}");
            }
        }

        /// <summary>
        /// Renvoi l'Énum dont le nom est passé en paramètre
        /// </summary>
        /// <param name="valeur">Nom de l'Énum</param>
        /// <returns>Retourne l'Énum</returns>
        public static EnumProduitManager? GetEnum(string valeur)
        {
            // Names are matched ignoring case, so "server" gives Server. A numeric string also
            // parses, even one that matches no member. Null or unknown names give null.
            if (!Enum.TryParse(valeur, true, out EnumProduitManager enumRetour))
            {
                return null;
            }

            return enumRetour;
        }

        /// <summary>
        /// Méthode d'extension de l'enum EnumProduitManager
        /// Renvoi le nom du produit ex:'Business evolution data'
        /// </summary>
        /// <param name="enumProduitManager">Informe la valeur de l'enum</param>
        /// <returns>Retourne le libellé de l'enum</returns>
        public static string GetLibelle(this EnumProduitManager enumProduitManager)
        {
            // This goes through ToEnumProduit, so a value with no EnumProduit counterpart throws
            // InterneException before any label is looked up.
            return EnumProduitHelper.GetLibelle(enumProduitManager.ToEnumProduit());
        }

        /// <summary>
        /// Méthode d'extension de l'enum EnumProduitManager
        /// Renvoi le nom avec TelbeZa comme ex:'TelbeZa X Business evolution data'
        /// </summary>
        /// <param name="enumProduitManager">Informe la valeur de l'enum</param>
        /// <returns>Retourne le libellé de l'enum</returns>
        public static string GetLibelleComplet(this EnumProduitManager enumProduitManager)
        {
            // The short label is the single format argument, and this method throws in the same
            // cases as GetLibelle.
            return string.Format(Traduction.rs_TelbeZaXBusinessEvolution, enumProduitManager.GetLibelle());
        }

        /// <summary>
        /// Renvoi les EnumProduitManager à partir d'une liste de EnumProduit
        /// </summary>
        /// <param name="listeEnumProduit">Liste des EnumProduit qu'il s'agit de convertir</param>
        /// <returns>liste d'EnumProduitManager</returns>
        public static IEnumerable<EnumProduitManager> ToEnumProduitManager(this IEnumerable<EnumProduit> listeEnumProduit)
        {
            // Products with no manager counterpart are dropped: updater, third-party, TelbeZa,
            // builder add-ins, the assistant and NonRenseigned. Order and duplicates are kept, and
            // nothing runs until the result is enumerated.
            return listeEnumProduit.Select(x => x.ToEnumProduitManager()).Where(x => x.HasValue).Select(x => x.Value);
        }

        /// <summary>
        /// Fonction d'extension de l'enum EnumProduitManager
        /// Donne la description du produit d'après son Enum
        /// </summary>
        /// <param name="enumProduitManager">Informe le produit dont on veut la description</param>
        /// <returns>Retourne la description du produit</returns>
        public static string GetDescription(this EnumProduitManager enumProduitManager)
        {
            // Unlisted members throw InterneException, so a new member needs a case here as well
            // as in ToIdentifiantProduit and ToEnumProduit.
            switch (enumProduitManager)
            {
                case EnumProduitManager.Administrator:
                    return Traduction.rs_DescriptionAdministrator;

                case EnumProduitManager.Builder:
                    return Traduction.rs_DescriptionBuilder;

                case EnumProduitManager.Data:
                case EnumProduitManager.DataRun:
                    return Traduction.rs_DescriptionData;

                case EnumProduitManager.Page:
                    return Traduction.rs_DescriptionPage;

                case EnumProduitManager.Server:
                    return Traduction.rs_DescriptionServer;

                case EnumProduitManager.Center:
                    return Traduction.rs_DescriptionCenter;

                case EnumProduitManager.Messenger:
                    return Traduction.rs_DescriptionMessenger;

                default:
                    throw new InterneException($"{nameof(EnumProduitManagerHelper)}.{nameof(GetDescription)}, enumProduit non géré :{enumProduitManager}");
            }
        }

        /// <summary>
        /// Fonction d'extension de l'enum EnumProduit
        /// Convertie un produit de type EnumProduit en EnumProduitManager
        /// </summary>
        /// <param name="enumProduit">Produit à convertir</param>
        /// <returns>Produit converti</returns>
        public static EnumProduitManager? ToEnumProduitManager(this EnumProduit enumProduit)
        {
            // Any product outside these eight gives null rather than an exception, which is what
            // lets the list overload filter on HasValue.
            switch (enumProduit)
            {
                case EnumProduit.BusinessEvolutionServer:
                    return EnumProduitManager.Server;

                case EnumProduit.BusinessEvolutionAdministrator:
                    return EnumProduitManager.Administrator;

                case EnumProduit.BusinessEvolutionData:
                    return EnumProduitManager.Data;

                case EnumProduit.BusinessEvolutionBuilder:
                    return EnumProduitManager.Builder;

                case EnumProduit.BusinessEvolutionPage:
                    return EnumProduitManager.Page;

                case EnumProduit.BusinessEvolutionCenter:
                    return EnumProduitManager.Center;

                case EnumProduit.BusinessEvolutionMessenger:
                    return EnumProduitManager.Messenger;

                case EnumProduit.BusinessEvolutionDatarun:
                    return EnumProduitManager.DataRun;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Fonction d'extension de l'enum EnumProduitManager
        /// Convertie un produit de type EnumProduitManager en EnumProduit
        /// </summary>
        /// <param name="enumProduitManager">Produit à convertir</param>
        /// <returns>Produit converti</returns>
        public static EnumProduit ToEnumProduit(this EnumProduitManager enumProduitManager)
        {
            // This is the exact inverse of ToEnumProduitManager for the eight mapped members:
            // x.ToEnumProduit().ToEnumProduitManager() gives back x.
            switch (enumProduitManager)
            {
                case EnumProduitManager.Administrator:
                    return EnumProduit.BusinessEvolutionAdministrator;

                case EnumProduitManager.Builder:
                    return EnumProduit.BusinessEvolutionBuilder;

                case EnumProduitManager.Data:
                    return EnumProduit.BusinessEvolutionData;

                case EnumProduitManager.Page:
                    return EnumProduit.BusinessEvolutionPage;

                case EnumProduitManager.Center:
                    return EnumProduit.BusinessEvolutionCenter;

                case EnumProduitManager.Server:
                    return EnumProduit.BusinessEvolutionServer;

                case EnumProduitManager.Messenger:
                    return EnumProduit.BusinessEvolutionMessenger;

                case EnumProduitManager.DataRun:
                    return EnumProduit.BusinessEvolutionDatarun;

                default:
                    throw new InterneException($"{nameof(EnumProduitManagerHelper)}.{nameof(ToEnumProduit)}, enumProduit non géré :{enumProduitManager}");
            }
        }

        #endregion
    }
}
