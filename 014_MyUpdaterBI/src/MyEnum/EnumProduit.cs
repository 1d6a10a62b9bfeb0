namespace MyUpdater.BI.MyEnum
{
    using System;
    using System.Collections.Generic;

    using MyTranslation.FW;

    #region ENUM Fonction

    /// <summary>
    /// Represente les produits
    /// </summary>
    /// <remarks>
    /// Attention le type du paramètre dans la vue SLR_INSTALLER_PRODUIT est de type tinyint régénérer la dans le code si l'ajout d'un nouvelle valeur dépasse 255
    /// </remarks>
    public enum EnumProduit
    {
        /// <summary>
        /// non renseigné
        /// </summary>
        NonRenseigned = 0,

        /// <summary>
        /// Service Windows Updater
        /// </summary>
        UpdaterService = 1,

        /// <summary>
        /// Application Updater
        /// </summary>
        UpdaterManager = 2,

        /// <summary>
        /// Business Evolution
        /// </summary>
        BusinessEvolutionServer = 110,

        /// <summary>
        /// Administrateur
        /// </summary>
        BusinessEvolutionAdministrator = 120,

        /// <summary>
        /// Data
        /// </summary>
        BusinessEvolutionData = 130,

        /// <summary>
        /// Builder
        /// </summary>
        BusinessEvolutionBuilder = 140,

        /// <summary>
        /// Page
        /// </summary>
        BusinessEvolutionPage = 160,

        /// <summary>
        /// Center
        /// </summary>
        BusinessEvolutionCenter = 170,

        /// <summary>
        /// Telbeza produit manager
        /// </summary>
        BusinessEvolutionTelbeZa = 180,

        /// <summary>
        /// Messenger
        /// </summary>
        BusinessEvolutionMessenger = 190,

        /// <summary>
        /// DataRun
        /// </summary>
        BusinessEvolutionDatarun = 200,

        /// <summary>
        /// Builder Add ins
        /// </summary>
        BusinessEvolutionBuilderAddins = 210,

        /// <summary>
        /// .Net Framework
        /// </summary>
        ThirdPartyDotnetBundle = 300,

        /// <summary>
        /// Url Rewrite module tierce partie
        /// </summary>
        ThirdPartyURLRewrite = 310,

        /// <summary>
        /// Framework dotnet
        /// </summary>
        ThirdPartyFramework = 400,

        /// <summary>
        /// WebView
        /// </summary>
        ThirdPartyWebView = 500,

        /// <summary>
        /// DotNet
        /// </summary>
        ThirdPartyDotnet = 700,

        /// <summary>
        /// VCRedist
        /// </summary>
        ThirdPartyVcRedist = 800,

        /// <summary>
        /// Assistant de migration des donnée Essentiel Business Evolution vers Business Evolution
        /// </summary>
        AssistantMigrationEssBE = 900,
    }

    #endregion

    /// <summary>
    /// Classe d'extension de l'enum EnumProduit
    /// </summary>
    public static partial class EnumProduitHelper
    {
        #region Méthodes publiques

        /// <summary>
        /// Méthode d'extension de l'enum EnumProduit
        ///  Donne le libellé à partir de la valeur d'un enum EnumProduit
        /// </summary>
        /// <param name="enumProduit">Informe la valeur de l'enum</param>
        /// <returns>Retourne le libellé de l'enum</returns>
        public static string GetLibelle(this EnumProduit enumProduit)
        {
            // Every declared product has its own translated label. The default branch only catches
            // numbers cast to EnumProduit that match no member.
            string retour;

            switch (enumProduit)
            {
                case EnumProduit.BusinessEvolutionServer:
                    retour = Traduction.rs_ProduitServer;
                    break;
                case EnumProduit.BusinessEvolutionAdministrator:
                    retour = Traduction.rs_ProduitAdministrator;
                    break;
                case EnumProduit.BusinessEvolutionData:
                    retour = Traduction.rs_ProduitData;
                    break;
                case EnumProduit.BusinessEvolutionBuilder:
                    retour = Traduction.rs_ProduitBuilder;
                    break;
                case EnumProduit.BusinessEvolutionPage:
                    retour = Traduction.rs_ProduitPage;
                    break;
                case EnumProduit.BusinessEvolutionCenter:
                    retour = Traduction.rs_ProduitCenter;
                    break;
                case EnumProduit.BusinessEvolutionMessenger:
                    retour = Traduction.rs_ProduitMessenger;
                    break;
                case EnumProduit.BusinessEvolutionDatarun:
                    retour = Traduction.rs_ProduitDataRun;
                    break;
                case EnumProduit.BusinessEvolutionTelbeZa:
                    retour = Traduction.rs_ProduitTelbeZa;
                    break;
                case EnumProduit.UpdaterManager:
                    retour = Traduction.rs_ProduitUpdaterManager;
                    break;
                case EnumProduit.UpdaterService:
                    retour = Traduction.rs_ProduitUpdaterService;
                    break;
                case EnumProduit.ThirdPartyDotnet:
                    retour = Traduction.rs_ProduitDotNet;
                    break;
                case EnumProduit.NonRenseigned:
                    retour = Traduction.rs_ProduitNonRenseigned;
                    break;
                case EnumProduit.BusinessEvolutionBuilderAddins:
                    retour = Traduction.rs_ProduitBuilderAddins;
                    break;
                case EnumProduit.AssistantMigrationEssBE:
                    retour = Traduction.rs_ProduitAssistantMigrationEssentialBE;
                    break;

                case EnumProduit.ThirdPartyVcRedist:
                    retour = Traduction.rs_ProduitVcRedist;
                    break;

                case EnumProduit.ThirdPartyFramework:
                    retour = Traduction.rs_ProduitDotNetFramework;
                    break;
                case EnumProduit.ThirdPartyWebView:
                    retour = Traduction.rs_ProduitWebView;
                    break;
                case EnumProduit.ThirdPartyURLRewrite:
                    retour = Traduction.rs_ProduitUrlRewrite;
                    break;
                case EnumProduit.ThirdPartyDotnetBundle:
                    retour = Traduction.rs_ProduitDotNetBundle;
                    break;

                default:
                    // For such a value, the enum's ToString gives its number, which goes into the
                    // "not handled" message instead of an exception being thrown.
                    retour = string.Format(Traduction.rs_ProduitNonGere0, enumProduit);
                    break;
            }

            return retour;
        }

        /// <summary>
        /// Renvoi une edition à partir d'un produit
        /// </summary>
        /// <param name="produit">Produit dont on souhaite recupérer l'édition</param>
        /// <returns>edition du produit</returns>
        public static EnumEdition ToEdition(this EnumProduit produit)
        {
            // Unlike GetLibelle, an undeclared value throws here. ToProduits calls this for every
            // declared member, so a new EnumProduit member needs a case here, or every ToProduits
            // enumeration throws when it reaches that member.
            switch (produit)
            {
                case EnumProduit.NonRenseigned:
                    // NonRenseigned maps to its own edition rather than throwing, so
                    // ToProduits(EnumEdition.NonRenseigned) yields it.
                    return EnumEdition.NonRenseigned;

                case EnumProduit.UpdaterService:
                case EnumProduit.UpdaterManager:
                    return EnumEdition.Updater;

                case EnumProduit.BusinessEvolutionServer:
                case EnumProduit.BusinessEvolutionAdministrator:
                case EnumProduit.BusinessEvolutionData:
                case EnumProduit.BusinessEvolutionBuilder:
                case EnumProduit.BusinessEvolutionPage:
                case EnumProduit.BusinessEvolutionCenter:
                case EnumProduit.BusinessEvolutionTelbeZa:
                case EnumProduit.BusinessEvolutionMessenger:
                case EnumProduit.BusinessEvolutionDatarun:
                case EnumProduit.BusinessEvolutionBuilderAddins:
                    return EnumEdition.BusinessEvolution;

                case EnumProduit.AssistantMigrationEssBE:
                    return EnumEdition.Assistant;

                case EnumProduit.ThirdPartyDotnet:
                case EnumProduit.ThirdPartyVcRedist:
                case EnumProduit.ThirdPartyFramework:
                case EnumProduit.ThirdPartyWebView:
                case EnumProduit.ThirdPartyURLRewrite:
                case EnumProduit.ThirdPartyDotnetBundle:
                    return EnumEdition.ThirdParty;

                default:
                    // The exception carries the offending value as its actual value.
                    throw new ArgumentOutOfRangeException(nameof(produit), produit, null);
            }
        }

        /// <summary>
        /// Renvoi les produits qui font parti d'une edition
        /// </summary>
        /// <param name="edition">edition dont on souhaite récupérer les produits</param>
        /// <returns>Énumérable des produits de l'édition</returns>
        public static IEnumerable<EnumProduit> ToProduits(this EnumEdition edition)
        {
            // Enum.GetValues returns members in ascending numeric order, so products come out in
            // that order, not in installation order. Nothing runs until the result is enumerated,
            // and each enumeration filters again.
            foreach (EnumProduit enumProduit in Enum.GetValues(typeof(EnumProduit)))
            {
                EnumEdition edition1 = enumProduit.ToEdition();
                if (edition == edition1)
                {
                    yield return enumProduit;
                }
            }
        }

        /// <summary>
        /// Liste ordonnée des produits Business Evolution pour l'installation
        /// </summary>
        public static IEnumerable<EnumProduit> OrdreDInstallation()
        {
            // Main service
            yield return EnumProduit.UpdaterService;
            // UI
            yield return EnumProduit.UpdaterManager;
            // NetFramework
            yield return EnumProduit.ThirdPartyDotnetBundle; // Il contient le runtime DotNET4.62+
            // BE Server
            yield return EnumProduit.BusinessEvolutionServer;
            // BE Data
            yield return EnumProduit.BusinessEvolutionData;
            // BE Builder
            yield return EnumProduit.BusinessEvolutionBuilder;
            // BE Administrateur
            yield return EnumProduit.BusinessEvolutionAdministrator;
            // BE Page
            yield return EnumProduit.BusinessEvolutionPage;
            // BE Center
            yield return EnumProduit.BusinessEvolutionCenter;
            // BE Messenger
            yield return EnumProduit.BusinessEvolutionMessenger;
            // BE Datarun
            yield return EnumProduit.BusinessEvolutionDatarun;
            // BE builder add ins
            yield return EnumProduit.BusinessEvolutionBuilderAddins;
            // Webview
            yield return EnumProduit.ThirdPartyWebView;
            // Rewrite
            yield return EnumProduit.ThirdPartyURLRewrite;
            // VC Redist
            yield return EnumProduit.ThirdPartyVcRedist;
            // BE TelbeZa
            yield return EnumProduit.BusinessEvolutionTelbeZa;
            // Assistant BE2BE
            yield return EnumProduit.AssistantMigrationEssBE;
        }

        /// <summary>
        /// Liste ordonnée des produits Business Evolution pour la désinstallation
        /// </summary>
        public static IEnumerable<EnumProduit> OrdreDeDesInstallation()
        {
            // Assistant BE2BE
            yield return EnumProduit.AssistantMigrationEssBE;
            // BE TelbeZa
            yield return EnumProduit.BusinessEvolutionTelbeZa;
            // VC Redist
            yield return EnumProduit.ThirdPartyVcRedist;
            // Rewrite
            yield return EnumProduit.ThirdPartyURLRewrite;
            // WebView
            yield return EnumProduit.ThirdPartyWebView;
            // BE builder add ins
            yield return EnumProduit.BusinessEvolutionBuilderAddins;
            // BE Datarun
            yield return EnumProduit.BusinessEvolutionDatarun;
            // BE Messenger
            yield return EnumProduit.BusinessEvolutionMessenger;
            // BE Center
            yield return EnumProduit.BusinessEvolutionCenter;
            // BE Page
            yield return EnumProduit.BusinessEvolutionPage;
            // BE Administrateur
            yield return EnumProduit.BusinessEvolutionAdministrator;
            // BE Builder
            yield return EnumProduit.BusinessEvolutionBuilder;
            // BE Data
            yield return EnumProduit.BusinessEvolutionData;
            // BE Server
            yield return EnumProduit.BusinessEvolutionServer;
            // NetFramework
            yield return EnumProduit.ThirdPartyDotnetBundle;
            // UI
            yield return EnumProduit.UpdaterManager;
            // Main service
            yield return EnumProduit.UpdaterService;
        }

        /// <summary>
        /// Donne le nom du fichier exe des produits
        /// </summary>
        /// <param name="produit">Informe le produit dont on veut le nom</param>
        /// <returns>Retourne le nom du fichier exe des produits</returns>
        public static string GetNomExeAncienProduits(this EnumProduitManager produit)
        {
            // Only products with a legacy executable are mapped. Center and any unlisted value
            // give an empty string instead of an exception, so callers have to test for it.
            string valeur;

            switch (produit)
            {
                case EnumProduitManager.Server:
                    valeur = "BE_Server.exe";
                    break;
                case EnumProduitManager.Builder:
                    valeur = "BE_Builder.exe";
                    break;
                case EnumProduitManager.Administrator:
                    valeur = "BE_Administrateur.exe";
                    break;
                case EnumProduitManager.Data:
                    valeur = "BE_Data.exe";
                    break;
                case EnumProduitManager.Page:
                    valeur = "BE_Page.exe";
                    break;
                case EnumProduitManager.Messenger:
                    valeur = "BE_Messenger.exe";
                    break;
                case EnumProduitManager.DataRun:
                    // The executable is spelled "DataRun", while ToIdentifiantProduit gives
                    // "BE_Datarun". The two strings differ in case and are not interchangeable.
                    valeur = "BE_DataRun.exe";
                    break;
                default:
                    valeur = string.Empty;
                    break;
            }

            return valeur;
        }

        /// <summary>
        /// Fonction d'extension de l'enum EnumProduit retournant l'identifiant du produit (donné par le manager Updater) en fonction de son type (EnumProduit)
        /// </summary>
        public static string ToIdentifiantProduit(this EnumProduit valeur)
        {
            // Each string here must match a case in IdentifiantProduitToEnum exactly, so that
            // IdentifiantProduitToEnum(x.ToIdentifiantProduit()) gives back x for every listed
            // product. EnumProduitManagerHelper.ToIdentifiantProduit repeats the Business
            // Evolution strings, and those must agree with these.
            switch (valeur)
            {
                case EnumProduit.UpdaterManager:
                    return "MyManager";
                case EnumProduit.UpdaterService:
                    return "MyService";

                case EnumProduit.BusinessEvolutionServer:
                    return "BE_Server";
                case EnumProduit.BusinessEvolutionCenter:
                    return "BE_Center";
                case EnumProduit.AssistantMigrationEssBE:
                    return "ConvertHelper";
                case EnumProduit.ThirdPartyDotnet:
                    return "dotnet";
                case EnumProduit.ThirdPartyVcRedist:
                    return "vcredist";
                case EnumProduit.BusinessEvolutionAdministrator:
                    return "BE_Administrateur";
                case EnumProduit.BusinessEvolutionData:
                    return "BE_Data";
                case EnumProduit.BusinessEvolutionBuilder:
                    return "BE_Builder";
                case EnumProduit.BusinessEvolutionPage:
                    return "BE_Page";
                case EnumProduit.BusinessEvolutionTelbeZa:
                    return "BE_TelbeZa";
                case EnumProduit.ThirdPartyWebView:
                    return "MyWebView";
                case EnumProduit.ThirdPartyURLRewrite:
                    return "UrlRewrite";
                // "dotnet", "dotnetFramework" and "DotNetBundle" are three distinct identifiers,
                // and the reverse lookup tells them apart only by exact text.
                case EnumProduit.ThirdPartyDotnetBundle:
                    return "DotNetBundle";
                case EnumProduit.ThirdPartyFramework:
                    return "dotnetFramework";

                case EnumProduit.BusinessEvolutionMessenger:
                    return "BE_Messenger";

                case EnumProduit.BusinessEvolutionDatarun:
                    return "BE_Datarun";

                case EnumProduit.BusinessEvolutionBuilderAddins:
                    return "BE_BuilderAddIns";

                // NonRenseigned has no identifier and throws, as does any undeclared value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(valeur), valeur, null);
            }
        }

        /// <summary>
        /// Fonction pour convertir un identifiant de produit (obtenu par le manager Updater) en type EnumProduit
        /// </summary>
        public static EnumProduit IdentifiantProduitToEnum(string nomProduit)
        {
            // Matching is ordinal and case-sensitive. "be_server", or a name with surrounding
            // spaces, falls to the default and throws, and so does a null name.
            switch (nomProduit)
            {
                case "MyService":
                    return EnumProduit.UpdaterService;

                case "MyManager":
                    return EnumProduit.UpdaterManager;

                case "BE_Server":
                    return EnumProduit.BusinessEvolutionServer;

                case "BE_Administrateur":
                    return EnumProduit.BusinessEvolutionAdministrator;

                case "BE_Data":
                    return EnumProduit.BusinessEvolutionData;

                case "BE_Builder":
                    return EnumProduit.BusinessEvolutionBuilder;

                case "BE_Page":
                    return EnumProduit.BusinessEvolutionPage;

                case "BE_Center":
                    return EnumProduit.BusinessEvolutionCenter;

                case "BE_TelbeZa":
                    return EnumProduit.BusinessEvolutionTelbeZa;

                case "BE_Messenger":
                    return EnumProduit.BusinessEvolutionMessenger;

                case "BE_Datarun":
                    return EnumProduit.BusinessEvolutionDatarun;

                case "BE_BuilderAddIns":
                    return EnumProduit.BusinessEvolutionBuilderAddins;

                case "ConvertHelper":
                    return EnumProduit.AssistantMigrationEssBE;

                case "dotnet":
                    return EnumProduit.ThirdPartyDotnet;

                case "vcredist":
                    return EnumProduit.ThirdPartyVcRedist;

                case "dotnetFramework":
                    return EnumProduit.ThirdPartyFramework;

                case "MyWebView":
                    return EnumProduit.ThirdPartyWebView;

                case "UrlRewrite":
                    return EnumProduit.ThirdPartyURLRewrite;

                case "DotNetBundle":
                    return EnumProduit.ThirdPartyDotnetBundle;

                default:
                    throw new ArgumentOutOfRangeException(nameof(nomProduit), nomProduit, null);
            }
        }

        #endregion
    }
}
