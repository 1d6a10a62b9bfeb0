/*
 * Fixed names, the default gRPC endpoint and default install paths, with the paths computed once
 * when the type initializes.
 */
namespace MyUpdater.BI
{
    public struct MyUpdaterConstantes
    {
        public const string REPERTOIRE_UPDATER = "Updater";

        public const string MANAGERDESKTOP_NOMEXE = "UpdaterManagerDesktop.exe";
        public const string MANAGERCLI_NOMEXE = "UpdaterManager.exe";

        public const string DEFAULT_HOST = "localhost";
        public const int DEFAULT_GRPC_PORT = 9095;

        public const string PASSWORD_SALT = "PASSWORD_SALT_PLACEHOLDER";

        const string DEFAULT_INSTALLATION_DIR = @"%ProgramData%\BusinessEvolutionServices";
        /// <summary>
        /// GetPathRoot keeps the trailing separator, e.g. "C:\", so appending "BE_Elements\Center"
        /// gives "C:\BE_Elements\Center" with no extra backslash.
        /// </summary>
        static readonly string DEFAULT_SYSTEM_DRIVE = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory);
        /// <summary>
        /// %ProgramData% is expanded at initialization, e.g. to
        /// C:\ProgramData\BusinessEvolutionServices\Center.
        /// </summary>
        public static readonly string CheminInstallationParDefaut = System.Environment.ExpandEnvironmentVariables(DEFAULT_INSTALLATION_DIR) + @"\Center";
        public static readonly string CheminCenterParDefaut = DEFAULT_SYSTEM_DRIVE + @"BE_Elements\Center";

        public const string SERVICE_TELBEZA = "ServerTelbeZaBE";
    }
}
