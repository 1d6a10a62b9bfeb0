namespace MyUpdater.BI
{
    /// <summary>
    /// The application's names: edition labels (the update API's edition codes), data folder and
    /// download list file.
    /// </summary>
    public static class CurrentApp
    {
        public const string EDITION_UPDATER = MyUpdaterRpcConstantes.Edition.UPDATER;
        public const string EDITION_BE = MyUpdaterRpcConstantes.Edition.BUSINESSEVOLUTION;
        public const string EDITION_ASSISTANT = MyUpdaterRpcConstantes.Edition.ASSISTANT;
        public const string EDITION_THIRD_PARTY = MyUpdaterRpcConstantes.Edition.THIRDPARTY;

        public const string ApplicationName = "Updater";
        public const string VersionProgramDir = "ProduitsTelecharged";
        public const string FICHIER_PRODUIT_TELECHARGED = "ProduitsTelecharged.bin";
    }
}

// Namespaces that 014's files import and that hold nothing this program uses.
namespace MyPackageManager.FW.Classe.Update.Entity { }
namespace TelbeZa.Package.ProduitsTelecharged { }
