/*
 * Localized texts for the installer, one read-only property per resource. Each getter calls
 * GetRessource with a key spelled exactly like the property and with the culture that
 * StringResources.nq() returns. The text is therefore looked up again on every read and follows
 * any later StringResources.u(culture) call.
 */
namespace MyTranslation.FW
{
    public static partial class Traduction
    {
        /// <summary>
        /// The key string is separate from the property name, so renaming a property does not
        /// rename its resource. The key and the resource entry must be changed together.
        /// </summary>
        public static string ErreurConfigurationServicesCenter => GetRessource("ErreurConfigurationServicesCenter", StringResources.nq());

        public static string InstallateurInformationsInvalide => GetRessource("InstallateurInformationsInvalide", StringResources.nq());

        public static string NomWebSiteCenter => GetRessource("NomWebSiteCenter", StringResources.nq());

        public static string rs_CheminAccessBase => GetRessource("rs_CheminAccessBase", StringResources.nq());

        /// <summary>
        /// Keys with and without the rs_ prefix are read the same way; the prefix is only part of
        /// the key text.
        /// </summary>
        public static string rs_CheminIntrouvable => GetRessource("rs_CheminIntrouvable", StringResources.nq());

        public static string rs_ErreurDetectionArretProduits => GetRessource("rs_ErreurDetectionArretProduits", StringResources.nq());

        public static string rs_ErreurRecupUrlMomAdmin => GetRessource("rs_ErreurRecupUrlMomAdmin", StringResources.nq());

        public static string rs_IIS_Non_installe => GetRessource("rs_IIS_Non_installe", StringResources.nq());

        public static string rs_ImpossibleCreerAppPool => GetRessource("rs_ImpossibleCreerAppPool", StringResources.nq());

        public static string rs_ImpossibleCreerApplication => GetRessource("rs_ImpossibleCreerApplication", StringResources.nq());

        public static string rs_ImpossibleCreerClefRegedit => GetRessource("rs_ImpossibleCreerClefRegedit", StringResources.nq());

        public static string rs_ImpossibleCreerSite => GetRessource("rs_ImpossibleCreerSite", StringResources.nq());

        public static string rs_ImpossibleDemarrageIIS => GetRessource("rs_ImpossibleDemarrageIIS", StringResources.nq());

        public static string rs_NomDossierTemporaireConfiguration => GetRessource("rs_NomDossierTemporaireConfiguration", StringResources.nq());

        public static string rs_PowerShellObservateur => GetRessource("rs_PowerShellObservateur", StringResources.nq());

        public static string rs_TypeProduitIncorrect => GetRessource("rs_TypeProduitIncorrect", StringResources.nq());
    }
}
