/*
 * String identifiers for editions and products, grouped into nested structs that serve only as
 * containers for constants. Because they are const, each value is copied into compiled callers, so
 * changing one requires rebuilding every assembly that uses it.
 */
namespace MyUpdater.BI
{
    public struct MyUpdaterRpcConstantes
    {
        public struct Edition
        {
            public const string UPDATER = "Updater";
            public const string BUSINESSEVOLUTION = "BusinessEvolution";
            public const string ASSISTANT = "Assistant";
            public const string THIRDPARTY = "ThirdParty";
        }
        
        public struct Produits
        {
            public const string UPDATER_SERVICE = "UpdaterService";
            public const string UPDATER_MANAGER = "UpdaterManager";

            /// <summary>
            /// Business Evolution product strings carry no edition prefix; for example,
            /// BUSINESSEVOLUTION_SERVER is just "Server".
            /// </summary>
            public const string BUSINESSEVOLUTION_SERVER = "Server";
            public const string BUSINESSEVOLUTION_ADMINISTRATOR = "Administrator";
            public const string BUSINESSEVOLUTION_DATA = "Data";
            public const string BUSINESSEVOLUTION_BUILDER = "Builder";
            public const string BUSINESSEVOLUTION_PAGE = "Page";
            public const string BUSINESSEVOLUTION_CENTER = "Center";
            public const string BUSINESSEVOLUTION_TELBEZA = "TelbeZa";
            public const string BUSINESSEVOLUTION_MESSENGER = "Messenger";
            /// <summary>
            /// These spellings do not follow the enum member names. "BuilderAddIn" and "Datarun"
            /// differ from EnumProduit.BusinessEvolutionBuilderAddins and
            /// EnumProduitManager.DataRun, so a case-sensitive comparison with enum names fails.
            /// </summary>
            public const string BUILDER_ADDINS = "BuilderAddIn";
            public const string DATARUN = "Datarun";

            public const string ASSISTANT_MIGRATIONESSBE = "MigrationEssBE";

            public const string THIRDPARTY_DOTNET = "Dotnet";
            public const string THIRDPARTY_VCREDIST = "VCRedist";
            public const string THIRDPARTY_FRAMEWORK = "DotNetFramework";
            public const string THIRDPARTY_WEBVIEW = "WebView";
            public const string THIRDPARTY_URLREWRITE = "URLRewrite";
            public const string THIRDPARTY_DOTNETBUNDLE = "DotnetHostingBundle";
        }
    }
}
