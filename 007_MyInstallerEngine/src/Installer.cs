/*
 * Installs products and their prerequisites on the local machine, and reports whether running
 * processes would block an installation. InstallerProduit picks a private Install overload by
 * product kind. Ordinary products are unpacked by PackageHelper.Deployer and get shortcuts. The
 * server product then runs its own executable to configure a service. The Center web package keeps
 * its configuration files aside during deployment and then builds IIS pools, sites and
 * applications. Prerequisites run their installer silently and are judged by exit code, while
 * IsInstalledThirdParty detects them through registry helpers or runtime version folders on disk.
 * Every step returns the first failed RetourAvecErreur it meets instead of continuing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using VallaRix.FW.Classe;
using VallaRix.FW.Helper;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyFile.Data.Helper;
using MyGlobal.FW.Classe;
using MyGlobal.FW.Cryptage;
using MyGlobal.FW.Helper;
using MyInstaller.Engine.Helper;
using MyInstaller.Interface;
using TelbeZa.Package.MyVersion;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using Microsoft.Web.Administration;
using Produit = MyUpdater.BI.Classes.Produit;

namespace MyInstaller.Engine;

/// <summary>
/// Installation des produits
/// </summary>
public sealed partial class Installer : IInstaller
{
    #region Const

    private const string c_CleCheminMaintenance = "Maintenance";
    /// <summary>
    /// Suffix that SauvegarderFichiers appends and RestaurerFichiers strips: a configuration file X
    /// waits as X.bak while the package is deployed over the folder.
    /// </summary>
    private const string c_ExtensionSauvegarde = ".bak";

    /// <summary>
    /// Folder under Program Files, or its x86 counterpart, that IsRuntimeInstalle scans. It holds
    /// one subfolder per installed version of each runtime named below.
    /// </summary>
    private const string c_RepertoireRuntimes = "dotnet/shared";
    private const string c_RuntimeDesktop = "Microsoft.WindowsDesktop.App";
    private const string c_RuntimeAspNet = "Microsoft.AspNetCore.App";

    /// <summary>
    /// Argument sets that ExecuterInstallateur passes to prerequisite installers. The repair set is
    /// used only as a second attempt by Install_NetRuntimeX64Reparation.
    /// </summary>
    private const string c_ArgumentsInstallationSilencieuse = "/install /quiet /norestart";
    private const string c_ArgumentsInstallationDesktop32 = "/q /norestart";
    private const string c_ArgumentsInstallationEntreprise64 = "/quiet /norestart";
    private const string c_ArgumentsReparationSilencieuse = "/repair /quiet /norestart";
    /// <summary>
    /// Install_NetDesktop64 runs its package through this program with /i, instead of starting the
    /// file itself.
    /// </summary>
    private const string c_Msiexec = "msiexec.exe";

    /// <summary>
    /// The folder suffixes below are joined to the Center directory by plain concatenation. For
    /// example, C:\Center with the API suffix gives C:\Center/Api.
    /// </summary>
    private const string c_Protocole = "http";
    private const string c_RepertoireApi = "/Api";
    private const string c_PoolApi = "CenterApi";
    private const string c_RepertoireSitePort = "/Port";
    private const string c_PoolSitePort = "CenterPortPool";
    private const string c_NomSitePort = "CenterPort";
    private const string c_HoteSitePort = "localhost";
    private const string c_UrlLocale = "http://localhost:";
    private const string c_IconeSitePort = "/favicon.ico";
    private const string c_RepertoireClient = "/Client";
    private const string c_RepertoireAdmin = "/Admin";
    private const string c_PoolAdmin = "CenterAdmin";
    private const string c_PoolClient = "CenterClient";
    private const string c_PoolHub = "CenterHub";
    private const string c_PoolService = "CenterService";

    #endregion

    #region IInstaller Membres

    /// <summary>
    /// Definit si un produit peut etre arrêté
    /// </summary>
    /// <param name="produit">Produit à arrêter</param>
    /// <param name="pathExeProduit">Exe du produit à arrêter</param>
    /// <param name="pathInstallationProduit">Répertoire d'installation du produit</param>
    /// <returns>Vrai si le produit aurait dû être arrêter par l'installation sinon faux si il n'est pas en cours d'execution</returns>
    public RetourAvecErreur<bool> CanStopProduit(EnumProduit produit, string pathExeProduit, string pathInstallationProduit = "")
    {
        // Each kind has its own test. Add-ins are blocked by any process from the fixed list, and
        // the Center (an IIS site) is never reported as running here. The server counts processes
        // named after its executable other than the current one, and every other product counts
        // processes named after its executable.
        switch (produit)
        {
            case EnumProduit.BusinessEvolutionBuilderAddins:
                return IsAnyOfficeProcessRunning();
            case EnumProduit.BusinessEvolutionCenter:
                return false;
            case EnumProduit.BusinessEvolutionServer:
                return IsCenterEnCours(pathExeProduit);
            default:
                return GetIsProduitToKill(pathExeProduit);
        }
    }

    /// <summary>
    /// Vérifie que IIS est bien installé sur cette machine
    /// </summary>
    public RetourAvecErreur<EnumRetourInstallation> InstallIIS()
    {
        // A failed IIS detection becomes an Error value that keeps the original error. Only a
        // successful check that answers false leads to installing IIS.
        var openIisRetour = IISHelper.IsIISInstalled();
        if (!openIisRetour.TryGetRetour(out var retour))
        {
            return openIisRetour.ToRetour(EnumRetourInstallation.Error);
        }

        // When IIS is already present there is nothing to do. A fresh install is reported as
        // NeedRestart rather than OK, and a failed install keeps its error with Error as the
        // value.
        if (retour) return RetourAvecErreurHelper.Create(EnumRetourInstallation.OK);
        var installIIS = IISHelper.InstallIIS();
        return installIIS.IsOperationReussie ? EnumRetourInstallation.NeedRestart : installIIS.ToRetour(EnumRetourInstallation.Error);
    }

    /// <summary>
    /// Définie si ce produit est déjà installé sur la machine
    /// </summary>
    public RetourAvecErreur<bool> IsInstalledThirdParty(Produit thirdParty)
    {
        // The two runtime kinds scan version folders on disk, and the bundle also needs the IIS
        // module when IIS is present. The other kinds ask RegistryHelper. An unknown kind gives an
        // error result rather than false.
        switch (thirdParty.EnumProduit)
        {
            case EnumProduit.ThirdPartyDotnet:
                return CheckVsRuntimeRetour(thirdParty);
            case EnumProduit.ThirdPartyURLRewrite:
                return RegistryHelper.GetIsNetDesktop64Installed(thirdParty);
            case EnumProduit.ThirdPartyFramework:
                return RegistryHelper.GetIsNetDesktop32Installed(thirdParty.Version);
            case EnumProduit.ThirdPartyDotnetBundle:
                return CheckNetRuntimeRetour(thirdParty);
            case EnumProduit.ThirdPartyWebView:
                return RegistryHelper.GetIsNetEntreprice64Installed(thirdParty.Version);
            case EnumProduit.ThirdPartyVcRedist:
                return RegistryHelper.GetIsNetEntreprice32Installed(thirdParty);
            default:
                return new RetourAvecErreur<bool>(Traduction.rs_TypeProduitIncorrect, null);
        }
    }

    /// <summary>
    /// Installer le produit
    /// </summary>
    /// <param name="produitAInstaller"></param>
    /// <exception cref="InterneException"></exception>
    public RetourAvecErreur InstallerProduit(ProduitAInstaller produitAInstaller)
    {
        switch (produitAInstaller.Produit.EnumProduit)
        {
            case EnumProduit.BusinessEvolutionServer:
                // The server route needs the service account data. Without it this throws instead
                // of returning a failure result.
                if (produitAInstaller.Installateur == null)
                {
                    throw new InterneException(Traduction.InstallateurInformationsInvalide);
                }

                // CheminInstallCenter is passed as cheminWebApi. Its only use is to read the SSL
                // binding URL that is handed to the service configuration.
                return Install(produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.CheminInstallCenter,
                               produitAInstaller.CheminExeProduit,
                               produitAInstaller.IsIconeACreer,
                               produitAInstaller.Installateur.Value);

            case EnumProduit.BusinessEvolutionCenter:
                // The Center route keeps its configuration files during deployment and then
                // configures IIS. It creates no program shortcuts.
                return Install(produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.PortSiteCenter,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.IsSansInstallerCenterDansIIS);

            case EnumProduit.BusinessEvolutionBuilderAddins:
                // Add-ins are deployed without shortcuts, then the MANAGER_HOME system variable is
                // set for the product's platform.
                return Install(produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.Produit.Platform);

            case EnumProduit.ThirdPartyDotnet:
                // Each prerequisite installer runs silently, and only exit code 0 counts as
                // success.
                return Install_VsRuntimeX64(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.ThirdPartyURLRewrite:
                return Install_NetDesktop64(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.ThirdPartyFramework:
                return Install_NetDesktop32(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.ThirdPartyDotnetBundle:
                return Install_NetRuntimeX64(produitAInstaller.CheminFichierAInstaller, produitAInstaller.Produit.Version);

            case EnumProduit.ThirdPartyWebView:
                return Install_NetEntreprise64(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.ThirdPartyVcRedist:
                return Install_NetEntreprise32(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.UpdaterManager:
                // The updater manager also puts the folder derived from its executable path by
                // GetCheminCompletParent on the machine PATH and adds it to the registry.
                return Install(EnumProduit.UpdaterManager,
                               produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.CheminExeProduit,
                               true, produitAInstaller.IsIconeACreer,
                               DirectoryHelper.GetCheminCompletParent(produitAInstaller.CheminExeProduit));

            default:
                // Any other product is deployed and always gets program shortcuts; the desktop
                // icon follows IsIconeACreer.
                return Install(produitAInstaller.Produit.EnumProduit,
                               produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.CheminExeProduit, true, produitAInstaller.IsIconeACreer);
        }
    }

    /// <summary>
    /// Ajouter un répertoire dans la variable d'environnement PATH de la machine
    /// </summary>
    /// <param name="chemin">Répertoire à ajouter</param>
    private static void AjouterSystemEnvironmentVariable(string chemin)
    {
        // Reads the machine-level PATH stored for the system, not the copy inherited by this
        // process.
        string valeur = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
        // An empty or missing machine PATH is left alone rather than created with only this
        // folder.
        if (string.IsNullOrEmpty(valeur))
        {
            return;
        }

        // This is a case-insensitive substring test. If PATH already holds C:\Tools\Bin, then
        // C:\Tools counts as present and is not added.
        if (valeur.Contains(chemin, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        // The folder is prepended, so its executables are found before same-named ones later in
        // PATH. On Windows this gives, for example, C:\Upd;C:\Windows.
        valeur = chemin + Path.PathSeparator + valeur;
        // Writing the machine target needs administrator rights, and any exception here is not
        // caught, so it reaches the caller.
        Environment.SetEnvironmentVariable("PATH", valeur, EnvironmentVariableTarget.Machine);
    }

    /// <summary>
    /// Vérifie la cohérence du updater
    /// </summary>
    public IRetourAvecErreur VerifierCoherenceUpdater(string cheminService, string cheminManager)
    {
        // Only an existing manager folder is added to PATH and the registry. A missing folder is
        // reported as success with nothing changed.
        if (DirectoryHelper.IsDossierExiste(cheminManager))
        {
            // Ajouter le updater dans la liste des variables d'environnement
            AjouterSystemEnvironmentVariable(cheminManager);

            // Ajouter la cle de registry updater
            var retourRegistryUpdater = RegistryHelper.AddRegistryIfAbsent_Updater(cheminManager);
            // A registry failure is returned unchanged. PATH has already been updated by then.
            if (!retourRegistryUpdater.IsOperationReussie)
            {
                return retourRegistryUpdater;
            }
        }

        return RetourAvecErreur.OperationReussie;
    }
    #endregion

    #region Methodes Private

    /// <summary>
    /// Déployer le produit puis créer ses raccourcis
    /// </summary>
    /// <param name="produit">Produit</param>
    /// <param name="cheminFichierAInstaller">Chemin du fichier installateur</param>
    /// <param name="cheminRepertoireDInstallation">Repertoire d'installation du produit</param>
    /// <param name="cheminExeProduit">Emplacement de l'exe du produit</param>
    /// <param name="isRaccourcisACreer">Vrai si les raccourcis doivent être créés</param>
    /// <param name="isIconeACreer">Vrai si l'icone du bureau doit être créée</param>
    private static RetourAvecErreur Install(EnumProduit produit,
                                            string cheminFichierAInstaller,
                                            string cheminRepertoireDInstallation,
                                            string cheminExeProduit,
                                            bool isRaccourcisACreer,
                                            bool isIconeACreer)
    {
        // Deployment comes first. Shortcuts are attempted only after it succeeds, because
        // CreerIcones requires the executable to exist.
        RetourAvecErreur retour = PackageHelper.Deployer(cheminFichierAInstaller, cheminRepertoireDInstallation, produit);
        if (!retour.IsOperationReussie)
        {
            return retour;
        }

        // Without shortcuts the product is reported installed as soon as deployment succeeds.
        if (isRaccourcisACreer)
        {
            RetourAvecErreur retourIcones = CreerIcones(cheminExeProduit, produit, isIconeACreer);
            if (!retourIcones.IsOperationReussie)
            {
                return retourIcones;
            }
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// No executable (a prerequisite) is no process, as on Windows; .NET on Linux answers every process for an empty name.
    /// </summary>
    private static RetourAvecErreur<bool> GetIsProduitToKill(string pathExeProduit)
        => PathHelper.GetNomFichier(pathExeProduit, false) is { Length: > 0 } nomProcessus && Process.GetProcessesByName(nomProcessus).Any();

    /// <summary>
    /// Looks for processes named after the executable and leaves out the current process, so an
    /// installer running under that name does not count itself. The bool converts implicitly into a
    /// successful result.
    /// </summary>
    private static RetourAvecErreur<bool> IsCenterEnCours(string pathExeProduit)
        => Process.GetProcessesByName(PathHelper.GetNomFichier(pathExeProduit, false))
                  .Any(p => p.Id != Environment.ProcessId);

    /// <summary>
    /// Conditions pour tuer le Service
    /// </summary>
    public RetourAvecErreur<bool> CanStopService(string pathExeProduit)
    {
        // A missing executable means there is nothing to stop, which is answered as a successful
        // true.
        if (!FileHelper.IsFichierExiste(pathExeProduit))
            return new RetourAvecErreur<bool>(true, true, null, null, false, null);

        using Process? p = ProcessHelper.Start(pathExeProduit, "-canstop", false, false, false);
        // Asks the service executable itself through -canstop and waits with no timeout.
        p?.WaitForExit();

        // No process or exit code -1 means detection failed. Code 0 means the service may be
        // stopped, and any other code is a successful false.
        if (p == null || p.ExitCode is -1)
            return new RetourAvecErreur<bool>(Traduction.rs_ErreurDetectionArretProduits, null);

        return new RetourAvecErreur<bool>(p.ExitCode is 0, true, null, null, false, null);
    }

    /// <summary>
    /// True as soon as one process from the fixed list is found; Any stops the lazy lookup at the
    /// first match.
    /// </summary>
    private static RetourAvecErreur<bool> IsAnyOfficeProcessRunning()
    {
        var toutEnsembleConnu = GetToutEnsembleConnu();
        return toutEnsembleConnu.Any();
    }

    /// <summary>
    /// Reports whether a Center site exists in IIS, not whether it is running. It answers false
    /// when IIS is absent and true when a site points at cheminCenter. Otherwise a site named
    /// nomSite decides. A detection error at any step is returned as is.
    /// </summary>
    private static RetourAvecErreur<bool> CheckIfCenterIsRunning(string cheminCenter, string nomSite)
    {
        RetourAvecErreur<bool> retourIIS = IISHelper.IsIISInstalled();
        if (!retourIIS.IsOperationReussie)
        {
            return retourIIS.ToRetour(false);
        }

        if (!retourIIS.Retour)
        {
            return false;
        }

        RetourAvecErreur<bool> retourWebSitePath = IISHelper.IsWebsiteExistsByPhysicalPath(cheminCenter);
        if (!retourWebSitePath.IsOperationReussie)
        {
            return retourWebSitePath;
        }

        if (retourWebSitePath.Retour)
        {
            return true;
        }

        return IISHelper.IsWebsiteExistsName(nomSite);
    }

    /// <summary>
    /// Looks up processes for each fixed name lazily. Each enumeration asks the system again, so
    /// callers see the processes present at that moment.
    /// </summary>
    private static IEnumerable<Process> GetToutEnsembleConnu()
    {
        return new[]
        {
            "OUTLOOK",
            "WINWORD",
            "MyLantaLixEmulator1",
            "MyLantaLixEmulator2",
            "MyLantaLixEmulator3",
            "MyLantaLixEmulator4"
        }.SelectMany(Process.GetProcessesByName);
    }

    /// <summary>
    /// Arrête Ensemble
    /// </summary>
    /// <returns></returns>
    private static IRetourAvecErreur StopEnsemble()
    {
        // Kills every matching process. The first exception stops the loop, leaves the remaining
        // processes running and returns the stop-processes error message.
        try
        {
            GetToutEnsembleConnu().ForEach(processus => processus.Kill());
            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur(ex, true, Traduction.rs_ErreurArretProduitsOffice);
        }
    }

    /// <summary>
    /// Arrête le produit en passant par un de ses fichiers (ex: MyLantaLixEmulator1.exe) -> Moins efficace
    /// </summary>
    /// <param name="pathExeProduit">Emplacement du fichier exe Ensemble (ou autre)</param>
    private static IRetourAvecErreur StopProduitParExe(string pathExeProduit)
    {
        // Kill(true) ends each process together with its child processes. Exceptions are not
        // caught here and reach the caller.
        IEnumerable<Process> processus = Process.GetProcessesByName(PathHelper.GetNomFichier(pathExeProduit, false));

        foreach (Process p in processus)
        {
            p.Kill(true);
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Installer le Service, le manager et l'exe maintenance.    
    /// </summary>
    /// <param name="cheminFichierAInstaller">Installateur MSI du Service</param>
    /// <param name="cheminInstallManager">Répertoire d'installation du produit</param>
    /// <param name="cheminWebApi">Repertoire du webapi</param>
    /// <param name="cheminExeProduit">Emplacement de l'exe principale du Center</param>
    /// <param name="isIconeACreer">Vrai si l'on veut creer un icone du Service</param>
    /// <param name="installateur">Informations du user pour installer le Produit</param>
    private static RetourAvecErreur Install(
        string cheminFichierAInstaller,
        string cheminInstallManager,
        string cheminWebApi,
        string cheminExeProduit,
        bool isIconeACreer,
        ProduitAInstaller.InstallateurServiceBE installateur)
    {
        // Deploys the server package with shortcuts first. The service configuration below runs
        // only if that succeeds.
        RetourAvecErreur retourInstallerService = Install(EnumProduit.BusinessEvolutionServer,
                                                          cheminFichierAInstaller,
                                                          cheminInstallManager,
                                                          cheminExeProduit,
                                                          true,
                                                          isIconeACreer);
        if (!retourInstallerService.IsOperationReussie)
        {
            return retourInstallerService;
        }

        // An empty argument group still leaves its surrounding spaces in the final command line,
        // so the groups stay separated.
        string serviceArguments = string.Empty;

        // Ajouter le login de l'utilisateur du service
        if (!string.IsNullOrEmpty(installateur.Login))
        {
            // The stored service password is decrypted with the login as the key, then quoted with
            // the login for the command line.
            string servicePassword =
                MyDES.DeCrypter(installateur.ServiceMotDePasse, installateur.Login);
            serviceArguments = "-loginService " + EchapperArgument(installateur.Login) + " -passwordService " + EchapperArgument(servicePassword);
        }

        string serverArguments = string.Empty;

        // Ajouter le password du service manager
        if (!string.IsNullOrEmpty(installateur.ServerMotDePasse))
        {
            // The server password is decrypted with the resource string rs_Administrateur as the
            // key, and is added only when a stored value exists.
            string serverPassword =
                MyDES.DeCrypter(installateur.ServerMotDePasse, Traduction.rs_Administrateur);
            serverArguments = "-passwordServer " + EchapperArgument(serverPassword);
        }

        // Ajouter l'url du websiteCENTER pour le updater
        var centerArguments = string.Empty;

        if (!string.IsNullOrEmpty(cheminWebApi))
        {
            var retourBindingPathToUrl = IISHelper.GetSslBindingFromSitePath(cheminWebApi);
            if (retourBindingPathToUrl.IsOperationReussie && !string.IsNullOrEmpty(retourBindingPathToUrl.Retour))
            {
                centerArguments =
                    "-centerUrl " + retourBindingPathToUrl.Retour.TrimEnd('/') + "/";
            }
        }

        // CenterService
        var process = ProcessHelper.Start(
            cheminExeProduit,
            "-installcenterservice " + serviceArguments + " " + serverArguments + " " + centerArguments, false,
            false,
            false);

        try
        {
            // Waits with no timeout. A null process or any non-zero exit code is reported as the
            // services configuration error, and the finally block disposes the process either way.
            process?.WaitForExit();

            if (process == null || process.ExitCode != 0)
            {
                return new RetourAvecErreur(false,
                                            Traduction.ErreurConfigurationServicesCenter,
                                            null);
            }

            return RetourAvecErreur.OperationReussie;
        }
        finally
        {
            process?.Dispose();
        }
    }

    /// <summary>
    /// Mettre une valeur entre guillemets pour la ligne de commande
    /// </summary>
    private static string EchapperArgument(string valeur)
    {
        // Backslashes right before a quote are doubled, and the quote gets its own backslash. So
        // a"b becomes a\"b, and a\"b becomes a\\\"b. Null is treated as empty.
        string echappe = Regex.Replace(valeur ?? string.Empty, @"(\\*)""", @"$1$1\""");
        // Trailing backslashes are doubled so they cannot escape the closing quote added next.
        // C:\Dir\ ends up as "C:\Dir\\".
        echappe = Regex.Replace(echappe, @"(\\+)$", "$1$1");
        return "\"" + echappe + "\"";
    }

    /// <summary>
    /// Runs the six-argument Install, then prepends cheminUpdater to the machine PATH and adds the
    /// updater registry key. PATH and registry are touched only after a successful deployment.
    /// </summary>
    private static RetourAvecErreur Install(EnumProduit produit,
                                            string cheminFichierAInstaller,
                                            string cheminRepertoireDInstallation,
                                            string cheminExeProduit,
                                            bool isRaccourcisACreer,
                                            bool isIconeACreer,
                                            string cheminUpdater)
    {
        RetourAvecErreur retour = Install(produit,
                                          cheminFichierAInstaller,
                                          cheminRepertoireDInstallation,
                                          cheminExeProduit,
                                          isRaccourcisACreer,
                                          isIconeACreer);

        if (!retour.IsOperationReussie)
        {
            return retour;
        }

        // Ajouter le updater dans la liste des variables d'environnement
        AjouterSystemEnvironmentVariable(cheminUpdater);

        return RegistryHelper.AddRegistryIfAbsent_Updater(cheminUpdater);
    }

    /// <summary>
    /// Deploys with no shortcuts or icon, then adds cheminUpdater to the machine PATH. This
    /// overload writes no registry key.
    /// </summary>
    private static RetourAvecErreur Install(EnumProduit produit,
                                            string cheminFichierAInstaller,
                                            string cheminRepertoireDInstallation,
                                            string cheminExeProduit,
                                            string cheminUpdater)
    {
        RetourAvecErreur retour = Install(produit,
                                          cheminFichierAInstaller,
                                          cheminRepertoireDInstallation,
                                          cheminExeProduit,
                                          false,
                                          false);

        if (!retour.IsOperationReussie)
        {
            return retour;
        }

        AjouterSystemEnvironmentVariable(cheminUpdater);

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Deploys the add-ins package with no shortcuts, then sets MANAGER_HOME for the platform.
    /// Unlike the generic path, any exception, including one from the PATH or registry helpers, is
    /// logged and returned as a failure.
    /// </summary>
    private static RetourAvecErreur Install(string cheminFichierAInstaller,
                                            string cheminRepertoireDInstallation,
                                            EnumPlatform platform)
    {

        try
        {
            // Serveur MSI
            RetourAvecErreur retour = Install(EnumProduit.BusinessEvolutionBuilderAddins,
                                              cheminFichierAInstaller,
                                              cheminRepertoireDInstallation,
                                              string.Empty, false, false);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            RetourAvecErreur retour2 = RegistryHelper.AddSystemVariable_MANAGER_HOME(cheminRepertoireDInstallation, platform);
            if (!retour2.IsOperationReussie)
            {
                return retour2;
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// Créer les raccourcis du produit
    /// </summary>
    /// <param name="cheminExeProduit">Emplacement de l'exe du produit</param>
    /// <param name="produit">Produit</param>
    /// <param name="isIconeACreer">Vrai si l'icone du bureau doit être créée</param>
    private static RetourAvecErreur CreerIcones(string cheminExeProduit,
                                                EnumProduit produit,
                                                bool isIconeACreer)
    {
        // A missing executable fails before any shortcut is made. The message carries the product
        // name, with the path on a second line.
        if (!FileHelper.IsFichierExiste(cheminExeProduit))
        {
            return new RetourAvecErreur(false, string.Format(Traduction.rs_CheminIntrouvable, produit) + Environment.NewLine +
                                                               cheminExeProduit, null);
        }

        // The desktop icon is optional and created first. A failure there skips the program
        // shortcut, which is otherwise always created.
        if (isIconeACreer)
        {
            RetourAvecErreur retour = IconeHelper.CreerIconeBureau(EnumProduitHelper.GetLibelle(produit), cheminExeProduit, null);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }
        }

        return IconeHelper.CreerRaccourciProgramme(EnumProduitHelper.GetLibelle(produit), cheminExeProduit, null);
    }

    /// <summary>
    /// Supprimer les raccourcis d'un produit
    /// </summary>
    /// <param name="nomProduit">Libellé du produit</param>
    private static RetourAvecErreur DesintallAjoutSupProgramme(string nomProduit)
    {
        // Removes the program shortcut before the desktop icon. If the first removal fails, the
        // desktop icon stays in place.
        RetourAvecErreur retour = IconeHelper.SupprimerRaccourciProgramme(nomProduit);
        if (!retour.IsOperationReussie)
        {
            return retour;
        }

        retour = IconeHelper.SupprimerIconeBureau(nomProduit);
        if (!retour.IsOperationReussie)
        {
            return retour;
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Arrêter le site du Center si IIS est installé
    /// </summary>
    public RetourAvecErreur StopCenterSiInstalled(string centerCheminRepertoireProduit)
    {
        // The site is stopped only when detection succeeds and finds IIS. Otherwise the detection
        // result is converted and returned, so a machine without IIS stops nothing.
        RetourAvecErreur<bool> retourIIS = IISHelper.IsIISInstalled();
        if (retourIIS.IsOperationReussie && retourIIS.Retour)
        {
            return IISHelper.StopSite(centerCheminRepertoireProduit);
        }

        return retourIIS.ToRetourAvecErreur();
    }

    /// <summary>
    /// Installer le WebApi du Center
    /// </summary>
    /// <param name="cheminFichierAInstaller">Package du WebApi</param>
    /// <param name="portSiteCenter">Port du site Center</param>
    /// <param name="cheminInstallCenter">Répertoire du Center</param>
    /// <param name="isSansInstallerCenterDansIIS">Vrai si le site ne doit pas être créé dans IIS</param>
    private static RetourAvecErreur Install(string cheminFichierAInstaller,
                                            int portSiteCenter,
                                            string cheminInstallCenter,
                                            bool isSansInstallerCenterDansIIS)
    {
        try
        {
            // These configuration files from an existing installation must survive a redeploy.
            // They are moved to .bak before deployment and moved back afterwards, replacing the
            // versions shipped in the package.
            List<string> fichiersConserves = new List<string>
            {
                Path.Combine(cheminInstallCenter, "appsettings.json"),
                Path.Combine(cheminInstallCenter, "appsettings.Production.json"),
                Path.Combine(cheminInstallCenter, "web.config"),
                Path.Combine(cheminInstallCenter, "nlog.config"),
                Path.Combine(cheminInstallCenter, "connectionstrings.json")
            };

            RetourAvecErreur retour = SauvegarderFichiers(fichiersConserves);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            // If deployment fails, the saved files are put back. The result of that restore is
            // ignored, so the caller sees the deployment error.
            retour = PackageHelper.Deployer(cheminFichierAInstaller, cheminInstallCenter, EnumProduit.BusinessEvolutionCenter);
            if (!retour.IsOperationReussie)
            {
                RestaurerFichiers(fichiersConserves);
                return retour;
            }

            // Restoring must come before the IIS steps, so the site starts with the preserved
            // configuration rather than the packaged one.
            retour = RestaurerFichiers(fichiersConserves);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            // IIS steps run in a fixed order: main site and pools, then folder rights, the API and
            // port site, and the admin and client applications. The later steps do nothing unless
            // a Center site exists, so they depend on this one.
            retour = InstallerSiteCenter(portSiteCenter, cheminInstallCenter, isSansInstallerCenterDansIIS);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.AttribuerDroitsRepertoire(cheminInstallCenter);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = InstallerSitePort(cheminInstallCenter);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = InstallerApplicationsCenter(cheminInstallCenter);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// Créer le site du port et ses raccourcis
    /// </summary>
    /// <param name="cheminCenter">Répertoire du Center</param>
    private static RetourAvecErreur InstallerSitePort(string cheminCenter)
    {
        try
        {
            // A package without an Api folder has nothing to publish, and that counts as success.
            if (!Directory.Exists(cheminCenter + c_RepertoireApi))
            {
                return RetourAvecErreur.OperationReussie;
            }

            // Without a Center site, for example when IIS setup was skipped, there is nowhere to
            // mount the API, so nothing is done.
            RetourAvecErreur<bool> retourSite = CheckIfCenterIsRunning(cheminCenter, Traduction.NomWebSiteCenter);
            if (!retourSite.TryGetRetour(out var isSiteExiste))
            {
                return retourSite.ToRetourAvecErreur();
            }

            if (!isSiteExiste)
            {
                return RetourAvecErreur.OperationReussie;
            }

            // The API gets its own pool and is mounted at the site root "/".
            RetourAvecErreur retour = IISHelper.CreerPoolApplication(c_PoolApi, false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerApplication(Traduction.NomWebSiteCenter, "/", Path.Join(cheminCenter, c_RepertoireApi), c_PoolApi);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            // The port site is detected by its physical path. A rerun finds it and skips pool,
            // site, icon and shortcut creation.
            retourSite = IISHelper.IsWebsiteExistsByPhysicalPath(cheminCenter + c_RepertoireSitePort);
            if (!retourSite.IsOperationReussie)
            {
                return retourSite.ToRetourAvecErreur();
            }

            if (!retourSite.Retour)
            {
                retour = IISHelper.CreerPoolApplication(c_PoolSitePort, false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
                if (!retour.IsOperationReussie)
                {
                    return retour;
                }

                RetourAvecErreur<List<int>> retourPorts = IISHelper.GetPortsMOMAdminsDisponible(cheminCenter + c_RepertoireSitePort);
                if (!retourPorts.TryGetRetour(out var ports))
                {
                    return retourPorts.ToRetourAvecErreur();
                }

                if (ports.Count == 0)
                {
                    return new RetourAvecErreur(false, string.Format(Traduction.rs_AucunPortDispoPour0, c_NomSitePort), null);
                }

                retour = IISHelper.CreerSite(c_NomSitePort, c_Protocole, ports.First(), cheminCenter + c_RepertoireSitePort, c_PoolSitePort, c_HoteSitePort);
                if (!retour.IsOperationReussie)
                {
                    return retour;
                }

                // The favicon in the Center folder serves as the image for the desktop icon and
                // the program shortcut.
                retour = IconeHelper.CreerIconeBureau(Traduction.rs_PowerShellObservateur, $"{c_UrlLocale}{ports.First()}", cheminCenter + c_IconeSitePort);
                if (!retour.IsOperationReussie)
                {
                    return retour;
                }

                return IconeHelper.CreerRaccourciProgramme(Traduction.rs_PowerShellObservateur, $"{c_UrlLocale}{ports.First()}", cheminCenter + c_IconeSitePort);
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// Créer les applications client et admin dans le site du Center
    /// </summary>
    /// <param name="cheminCenter">Répertoire du Center</param>
    private static RetourAvecErreur InstallerApplicationsCenter(string cheminCenter)
    {
        try
        {
            // Both Client and Admin folders are required. If either is missing, no application is
            // created and the step succeeds.
            if (!Directory.Exists(cheminCenter + c_RepertoireClient) || !Directory.Exists(cheminCenter + c_RepertoireAdmin))
            {
                return RetourAvecErreur.OperationReussie;
            }

            // The same site check as the port step: with no Center site in IIS there is nothing to
            // attach to.
            RetourAvecErreur<bool> retourSite = CheckIfCenterIsRunning(cheminCenter, Traduction.NomWebSiteCenter);
            if (!retourSite.TryGetRetour(out var isSiteExiste))
            {
                return retourSite.ToRetourAvecErreur();
            }

            if (!isSiteExiste)
            {
                return RetourAvecErreur.OperationReussie;
            }

            // Each application has its own pool, created before the application that uses it.
            RetourAvecErreur retour = IISHelper.CreerPoolApplication(c_PoolAdmin, false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerPoolApplication(c_PoolClient, false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerApplication(Traduction.NomWebSiteCenter, "/admin", Path.Join(cheminCenter, c_RepertoireAdmin), c_PoolAdmin);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerApplication(Traduction.NomWebSiteCenter, "/client", Path.Join(cheminCenter, c_RepertoireClient), c_PoolClient);
            return retour;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// Créer le site du Center dans IIS
    /// </summary>
    /// <param name="port">Port du site</param>
    /// <param name="cheminCenter">Répertoire du Center</param>
    /// <param name="isSansInstallerCenterDansIIS">Vrai si le site ne doit pas être créé</param>
    private static RetourAvecErreur InstallerSiteCenter(int port, string cheminCenter, bool isSansInstallerCenterDansIIS)
    {
        try
        {
            // When the caller opts out of IIS, the port and application steps also do nothing,
            // because they require the site to exist.
            if (isSansInstallerCenterDansIIS)
            {
                return RetourAvecErreur.OperationReussie;
            }

            // An existing site, found by path or by name, is left as is. The given port therefore
            // applies only when the site is first created.
            RetourAvecErreur<bool> retourSite = CheckIfCenterIsRunning(cheminCenter, Traduction.NomWebSiteCenter);
            if (!retourSite.TryGetRetour(out var isSiteExiste))
            {
                return retourSite.ToRetourAvecErreur();
            }

            if (isSiteExiste)
            {
                return RetourAvecErreur.OperationReussie;
            }

            // The main pool takes the site's name and must exist before CreerSite, which refers to
            // it by that name.
            RetourAvecErreur retour = IISHelper.CreerPoolApplication(Traduction.NomWebSiteCenter, false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerPoolApplication(c_PoolHub, false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerPoolApplication(c_PoolService, false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerSite(Traduction.NomWebSiteCenter, c_Protocole, port, cheminCenter, Traduction.NomWebSiteCenter, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            // Hub and Service subfolders become /hub and /service applications, each in its own
            // pool created above.
            retour = IISHelper.CreerApplication(Traduction.NomWebSiteCenter, "/hub", Path.Combine(cheminCenter, "Hub"), c_PoolHub);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerApplication(Traduction.NomWebSiteCenter, "/service", Path.Combine(cheminCenter, "Service"), c_PoolService);
            return retour;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// Sauvegarder les fichiers existants avant le déploiement
    /// </summary>
    private static RetourAvecErreur SauvegarderFichiers(List<string> fichiers)
    {
        try
        {
            // Only existing files are moved. Overwriting replaces a .bak left by an earlier
            // interrupted run. A failure partway leaves the files already moved renamed and
            // returns the exception message.
            foreach (string fichier in fichiers.Where(File.Exists))
            {
                File.Move(fichier, fichier + c_ExtensionSauvegarde, true);
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(false, ex.Message, null);
        }
    }

    /// <summary>
    /// Restaurer les fichiers sauvegardés après le déploiement
    /// </summary>
    private static RetourAvecErreur RestaurerFichiers(List<string> fichiers)
    {
        try
        {
            // Only files that have a .bak are restored, replacing whatever the deployment put in
            // their place.
            foreach (string fichier in fichiers.Where(f => File.Exists(f + c_ExtensionSauvegarde)))
            {
                File.Move(fichier + c_ExtensionSauvegarde, fichier, true);
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(false, ex.Message, null);
        }
    }

    /// <summary>
    /// Checks the folders of the runtime named by c_RuntimeDesktop against the product's version
    /// and platform.
    /// </summary>
    private static RetourAvecErreur<bool> CheckVsRuntimeRetour(Produit produit)
    {
        return IsRuntimeInstalle(c_RuntimeDesktop, produit);
    }

    /// <summary>
    /// The bundle counts as installed only if the runtime named by c_RuntimeAspNet is found and,
    /// when IIS is present, the module file also exists. Without IIS the runtime alone decides, and
    /// any detection error is returned as is.
    /// </summary>
    private static RetourAvecErreur<bool> CheckNetRuntimeRetour(Produit produit)
    {
        RetourAvecErreur<bool> retourRuntime = IsRuntimeInstalle(c_RuntimeAspNet, produit);
        if (!retourRuntime.TryGetRetour(out var isRuntimeInstalle))
        {
            return retourRuntime;
        }

        if (!isRuntimeInstalle)
        {
            return retourRuntime;
        }

        RetourAvecErreur<bool> retourIIS = IISHelper.IsIISInstalled();
        if (!retourIIS.TryGetRetour(out var isIISInstalle))
        {
            return retourIIS;
        }

        if (!isIISInstalle)
        {
            return retourRuntime;
        }

        return IsModuleIISInstalle();
    }

    /// <summary>
    /// The module counts as present when the file at CheminSysteme.ModuleAspNetCore exists. An
    /// exception becomes a false result that carries the error.
    /// </summary>
    private static RetourAvecErreur<bool> IsModuleIISInstalle()
    {
        try
        {
            return FileHelper.IsFichierExiste(CheminSysteme.ModuleAspNetCore);
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur<bool>(ex, false, "Erreur lors de la vérification du module IIS");
        }
    }

    /// <summary>
    /// Vérifie qu'un runtime de la même version majeure et au moins aussi récent est présent
    /// </summary>
    /// <param name="nomRuntime">Nom du runtime</param>
    /// <param name="produit">Produit avec la version minimale</param>
    private static RetourAvecErreur<bool> IsRuntimeInstalle(string nomRuntime, Produit produit)
    {
        // The version text must parse, or the Version constructor throws. Nothing here catches
        // that exception.
        Version versionMinimale = new Version((string)produit.Version);

        string cheminProgrammes;
        // An x64 product on a 64-bit OS is looked for under Program Files. Every other case looks
        // in the x86 folder.
        if (produit.Platform == EnumPlatform.X64 && Environment.Is64BitOperatingSystem)
        {
            cheminProgrammes = CheminSysteme.ProgramFiles;
        }
        else
        {
            cheminProgrammes = CheminSysteme.ProgramFilesX86;
        }

        string cheminRuntime = Path.Combine(cheminProgrammes, c_RepertoireRuntimes, nomRuntime);
        if (!DirectoryHelper.IsDossierExiste(cheminRuntime))
        {
            return RetourAvecErreurHelper.Create(false);
        }

        // Each subfolder name is read as a version. A match needs the same major version and must
        // not be lower, so a minimum of 8.0.5 accepts 8.0.11 but rejects 8.0.4 and 9.0.0. Names
        // that do not parse are skipped.
        foreach (string dossierVersion in DirectoryHelper.EnumererDossiers(cheminRuntime, true, null, false))
        {
            if (Version.TryParse(DirectoryHelper.GetNomDossier(dossierVersion), out Version version) && version.Major == versionMinimale.Major && version >= versionMinimale)
            {
                return RetourAvecErreurHelper.Create(true);
            }
        }

        // A missing runtime folder and a folder with no matching version give the same successful
        // false.
        return RetourAvecErreurHelper.Create(false);
    }

    /// <summary>
    /// Runs the downloaded file directly with the silent install arguments; success is exit code 0.
    /// </summary>
    private static RetourAvecErreur Install_VsRuntimeX64(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationSilencieuse, EnumProduit.ThirdPartyDotnet);
    }

    /// <summary>
    /// Runs the downloaded file with the shorter quiet argument set.
    /// </summary>
    private static RetourAvecErreur Install_NetDesktop32(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationDesktop32, EnumProduit.ThirdPartyFramework);
    }

    /// <summary>
    /// Passes the package to msiexec with /i and no user interface. The path is wrapped in quotes
    /// so that spaces survive.
    /// </summary>
    private static RetourAvecErreur Install_NetDesktop64(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(c_Msiexec, "/i \"" + cheminFichierAInstaller + "\" /qn", EnumProduit.ThirdPartyURLRewrite);
    }

    /// <summary>
    /// Runs the downloaded file directly with the silent install arguments.
    /// </summary>
    private static RetourAvecErreur Install_NetEntreprise32(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationSilencieuse, EnumProduit.ThirdPartyVcRedist);
    }

    /// <summary>
    /// Installer .Net Hosting
    /// </summary>
    /// <param name="cheminFichierAInstaller">Emplacement de l'installateur</param>
    /// <param name="majorMinorPatch">Version à valider</param>
    /// <returns>Retour avec erreur ou opération réussie</returns>
    private static RetourAvecErreur Install_NetRuntimeX64(string cheminFichierAInstaller, MyVersion majorMinorPatch)
    {
        // A failed install is retried as a repair only when the module check succeeds and finds
        // the module missing. Success, a failed check or a present module return this first
        // result.
        RetourAvecErreur retour = ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationSilencieuse, EnumProduit.ThirdPartyDotnetBundle);
        if (retour.IsOperationReussie)
        {
            return retour;
        }

        if (!IsModuleIISInstalle().TryGetRetour(out var isModuleInstalle))
        {
            return retour;
        }

        if (isModuleInstalle)
        {
            return retour;
        }

        return Install_NetRuntimeX64Reparation(cheminFichierAInstaller, majorMinorPatch);
    }

    /// <summary>
    /// Repair attempt. On failure the error is replaced by the bundle message, whose detail shows
    /// the version as major.minor, so 8.0.11 gives 8.0.
    /// </summary>
    private static RetourAvecErreur Install_NetRuntimeX64Reparation(string cheminFichierAInstaller, MyVersion majorMinorPatch)
    {
        RetourAvecErreur retour = ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsReparationSilencieuse, EnumProduit.ThirdPartyDotnetBundle);
        if (!retour.IsOperationReussie)
        {
            return new RetourAvecErreur(false,
                                        string.Format(Traduction.rs_ErreurInstall0, Traduction.rs_dotnetHostingBundleDetailled, string.Empty),
                                        string.Format(Traduction.rs_DetailErreurInstallDotNetBundle, new Version((string)majorMinorPatch).ToString(2))
                                       );
        }

        return retour;
    }

    /// <summary>
    /// Runs the downloaded file directly with its own quiet argument set.
    /// </summary>
    private static RetourAvecErreur Install_NetEntreprise64(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationEntreprise64, EnumProduit.ThirdPartyWebView);
    }

    /// <summary>
    /// Lancer un installateur et attendre sa fin
    /// </summary>
    /// <param name="cheminExecutable">Exécutable à lancer</param>
    /// <param name="arguments">Arguments de la ligne de commande</param>
    /// <param name="produit">Produit installé</param>
    private static RetourAvecErreur ExecuterInstallateur(string cheminExecutable, string arguments, EnumProduit produit)
    {
        try
        {
            // Starts the installer and waits with no timeout. A null process or non-zero exit code
            // fails with the product label and the exit code, which is blank when no process
            // started.
            using (Process? p = ProcessHelper.Start(cheminExecutable, arguments, false, false, false))
            {
                p?.WaitForExit();

                if (p == null || p.ExitCode != 0)
                {
                    return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurInstall0, EnumProduitHelper.GetLibelle(produit), p?.ExitCode), null);
                }

                return RetourAvecErreur.OperationReussie;
            }
        }
        catch (Exception ex)
        {
            // Start-up and wait exceptions are logged and wrapped, so callers always get a result
            // instead of an exception.
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true);
        }
    }
    #endregion
}
