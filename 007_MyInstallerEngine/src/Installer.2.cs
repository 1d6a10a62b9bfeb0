/*
 * Stops, removes and installs the deployed products and their third-party prerequisites on
 * Windows. Stopping kills processes by executable name together with their child processes, or
 * asks a service exe to stop itself. Removal stops the product, cleans the registry, deletes its
 * folder and then its shortcuts, and ends at the first failed step. Install helpers unpack a
 * package through PackageHelper.Deployer, then add shortcuts, machine PATH entries, registry
 * values or IIS pools, sites and applications. Prerequisites run as silent command lines whose
 * non-zero exit code means failure, and detection checks Program Files folders, IIS and a module
 * file.
 */
using System.Diagnostics;
using System.Text;
using Microsoft.Web.Administration;
using VallaRix.FW.Classe;
using VallaRix.FW.Helper;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyFile.Data.Helper;
using MyGlobal.FW.Cryptage;
using MyGlobal.FW.Helper;
using MyInstaller.Engine.Helper;
using MyInstaller.Interface;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
namespace MyInstaller.Engine;

public sealed partial class Installer : IInstaller
{
    #region IInstaller Membres

    /// <summary>
    /// BusinessEvolutionCenter needs no stop here. Every other product requires a non-null
    /// pathExeProduit.
    /// </summary>
    public IRetourAvecErreur StopProduit(EnumProduit produit, string? pathExeProduit)
    {
        // The default branch covers every product not listed, UpdaterManager included, and kills
        // the processes named after the given exe.
        switch (produit)
        {
            case EnumProduit.BusinessEvolutionCenter:
                return RetourAvecErreur.OperationReussie;
            case EnumProduit.BusinessEvolutionServer:
                // StopMyAPIService skips the current process, so the installer survives even when
                // its own process name matches the service exe.
                return StopMyAPIService(pathExeProduit!);
            case EnumProduit.BusinessEvolutionBuilderAddins:
                return StopOffice();
            default:
                return StopMyKernelBIApp(pathExeProduit!);
        }
    }

    /// <summary>
    /// This changes the machine-wide PATH. A missing or empty PATH is left untouched. The
    /// containment test compares each PATH entry, ignoring case. The new folder is prepended so it is
    /// searched first, for example "C:\Mgr" and "C:\Windows" give "C:\Mgr;C:\Windows".
    /// </summary>
    private static void AjoutPath(string chemin)
    {
        // Reads the machine-level value rather than the current process's, because the write below
        // also targets the machine scope.
        string? path = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        // Entries are compared whole, so "C:\Mgr\" with a trailing backslash does not equal
        // "C:\Mgr", and that folder would be added a second time.
        if (path.Split(';').Contains(chemin, StringComparer.OrdinalIgnoreCase))
        {
            return;
        }

        path = chemin + ";" + path;
        Environment.SetEnvironmentVariable("PATH", path, EnvironmentVariableTarget.Machine);
    }

    /// <summary>
    /// Writes the command into a temporary .cmd file and hands that file's path to
    /// RegistryHelper.EnableActionStartUp. Any exception is logged and returned as a failed result
    /// carrying its message.
    /// </summary>
    public RetourAvecErreur ActionStartUp(string command)
    {
        try
        {
            // Création d'un fichier .cmd
            string filePath = Path.ChangeExtension(Path.GetTempFileName(), ".cmd");

            using (FileStream fs = File.Create(filePath))
            {
                // Encoding.GetBytes emits no byte-order mark, even though the encoding is built
                // with one, so the file holds only the encoded command text.
                byte[] bytes = new UTF8Encoding(true).GetBytes(command);
                fs.Write(bytes, 0, bytes.Length);
            }

            return RegistryHelper.EnableActionStartUp(filePath);
        }
        catch (Exception e)
        {
            Journal.EcrireException(e);
            return new RetourAvecErreur(false, e.Message);
        }
    }


    /// <summary>
    /// Steps run in a fixed order: stop the product, then run the server's silent uninstall, clean
    /// the registry, delete the folder, remove the shortcuts and do the Center step. The first
    /// failing step ends the method, so a failed stop leaves the files and shortcuts in place.
    /// </summary>
    public IRetourAvecErreur SupprimerProduit(EnumProduit produit, string? cheminRepertoireProduit, string? cheminExe)
    {
        try
        {
            // Stopping and uninstalling happen only while the exe still exists. With a missing exe
            // the method goes straight to the registry and file cleanup.
            if (FileHelper.IsFichierExiste(cheminExe!))
            {
                // Stop le produit
                IRetourAvecErreur result = StopProduit(produit, cheminExe);
                if (!result.IsOperationReussie)
                {
                    return result;
                }

                if (produit == EnumProduit.BusinessEvolutionServer)
                {
                    // The uninstall runs silently and is waited for, but its exit code is not
                    // read, so removal goes on whatever it returns.
                    using (Process? process = ProcessHelper.Start(cheminExe!, "/uninstall /qn", false, false, false, false))
                    {
                        process?.WaitForExit();
                    }
                }
            }

            // Supprime le produit dans le registre
            if (produit == EnumProduit.BusinessEvolutionBuilderAddins)
            {
                RegistryHelper.SetPathOfficeInstallInRegistry();
            }
            if (produit == EnumProduit.UpdaterManager)
            {
                // The UpdaterManager registry entries must be deleted before its folder is
                // removed. If that deletion fails, the folder and shortcuts stay.
                RetourAvecErreur resultSupprimerDansRegistry2 = RegistryHelper.DeleteMyKernelBIRegistry();
                if (!resultSupprimerDansRegistry2.IsOperationReussie)
                {
                    return resultSupprimerDansRegistry2;
                }
            }

            // Supprime répertoire produit
            if (!StringHelper.IsStringNullOrEmpty(cheminRepertoireProduit) && DirectoryHelper.IsDossierExiste(cheminRepertoireProduit!))
            {
                // The recursive delete removes every subfolder and file. An empty or missing path
                // skips this step without error.
                Directory.Delete(cheminRepertoireProduit!, true);
            }

            // Shortcuts are found by the product's label, the same label CreerIconeBureau gives
            // them when it creates them.
            RetourAvecErreur resultDesinstallationProduit = SupprimerRaccourcis(EnumProduitHelper.GetLibelle(produit));
            if (!resultDesinstallationProduit.IsOperationReussie)
            {
                return resultDesinstallationProduit;
            }

            // Pour le site Center, supprimer aussi les raccourcis du site du port.
            if (produit == EnumProduit.BusinessEvolutionCenter)
            {
                RetourAvecErreur retourDesinstallerAjoutSUpprogramme = DesintallAjoutSupProgramme(Traduction.rs_PowerShellObservateur);
                if (!retourDesinstallerAjoutSUpprogramme.IsOperationReussie)
                {
                    return retourDesinstallerAjoutSUpprogramme;
                }
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception e)
        {
            Journal.EcrireException(e);
            return new RetourAvecErreur(e, true);
        }
    }

    #endregion

    #region Service Pattern

    /// <summary>
    /// Shared first step of the install helpers: unpack the package into the install folder, then
    /// create shortcuts for cheminExe if asked. An unpack failure returns before any shortcut is
    /// made.
    /// </summary>
    private static RetourAvecErreur InstallerFichiers(EnumProduit produit, string cheminFichier, string cheminDossierInstallation, string cheminExe, bool isRaccourciACreer, bool isIconeACreer)
    {
        RetourAvecErreur resultDecompression = PackageHelper.Deployer(cheminFichier, cheminDossierInstallation, produit);
        if (!resultDecompression.IsOperationReussie)
        {
            return resultDecompression;
        }

        if (isRaccourciACreer)
        {
            RetourAvecErreur resultat = CreerIconeBureau(cheminExe, produit, isIconeACreer);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// True when at least one process with the exe's file name is running, whatever folder it was
    /// started from.
    /// </summary>
    private static RetourAvecErreur<bool> CanStopMyKernel(string cheminExe)
    {
        return (RetourAvecErreur<bool>)Process.GetProcessesByName(PathHelper.GetNomFichier(cheminExe, false)).Any();
    }

    private static RetourAvecErreur<bool> CompareCheminExe(string cheminExe)
    {
        // Stricter than CanStopMyKernel: a process counts only if its main module path equals
        // cheminExe under ordinal, case-sensitive comparison, so "C:\App\x.exe" and "c:\app\x.exe"
        // differ.
        return (RetourAvecErreur<bool>)Process.GetProcessesByName(PathHelper.GetNomFichier(cheminExe, false)).Any(process => process.MainModule?.FileName == cheminExe);
    }

    private static RetourAvecErreur<bool> IsOfficeInstall()
    {
        // True when any process from the fixed name list that StopOffice kills is running.
        return (RetourAvecErreur<bool>)GetMyKernelBIExeProcess().Any();
    }

    /// <summary>
    /// Returns false without error when IIS is absent. Otherwise a site at cheminPhysique counts
    /// first, and the site name is looked up only if none is found there. An error from any lookup
    /// is returned in place of a value.
    /// </summary>
    private static RetourAvecErreur<bool> IsSiteWebInstalle(string cheminPhysique, string nomSite)
    {
        RetourAvecErreur<bool> retourIIS = IISHelper.IsIISInstalled();
        if (!retourIIS.IsOperationReussie)
        {
            return RetourAvecErreurHelper.ToRetour(retourIIS, false);
        }

        if (!retourIIS.Retour)
        {
            return (RetourAvecErreur<bool>)false;
        }

        RetourAvecErreur<bool> retourCheminPhysique = IISHelper.IsWebsiteExistsByPhysicalPath(cheminPhysique);
        if (!retourCheminPhysique.IsOperationReussie)
        {
            return retourCheminPhysique;
        }

        if (retourCheminPhysique.Retour)
        {
            return (RetourAvecErreur<bool>)true;
        }

        return IISHelper.IsWebsiteExistsName(nomSite);
    }


    private static IEnumerable<Process> GetMyKernelBIExeProcess()
    {
        // Names are given without extension, as Process.GetProcessesByName expects. SelectMany
        // joins the matches for every name into one lazy sequence, which queries the running
        // processes again each time it is enumerated.
        return new[] { "focusdesk", "mtnhisto", "mtnpharma", "mtnclean", "mtnpilot", "EFVerifEFlash" }.SelectMany(Process.GetProcessesByName);
    }

    private static IRetourAvecErreur StopOffice()
    {
        try
        {
            // Arrete tous les exécutables Office, pour éviter tout problème.
            GetMyKernelBIExeProcess().ForEach(p => p.Kill(true));
            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            // An exception while killing a process ends the loop and becomes a failed result with
            // the translated message about stopping these programs.
            return new RetourAvecErreur(ex, true, Traduction.rs_ErreurArretProduitsOffice);
        }
    }


    private static IRetourAvecErreur StopMyKernelBIApp(string pathExeProduit)
    {
        // Every process with the exe's file name is killed with its children, whatever path it
        // runs from. With none running, the method still reports success. Exceptions are not
        // caught here.
        Process[] processExecutables = Process.GetProcessesByName(PathHelper.GetNomFichier(pathExeProduit, false));
        foreach (Process process in processExecutables)
        {
            process.Kill(true);
        }

        return RetourAvecErreur.OperationReussie;
    }

    private static IRetourAvecErreur StopMyAPIService(string cheminExeMyAPIService)
    {
        // Each Id is compared with Environment.ProcessId, so the running installer is never killed
        // even if its own name matches.
        IEnumerable<Process> processExecutables = Process.GetProcessesByName(PathHelper.GetNomFichier(cheminExeMyAPIService, false)).Where(pProcess => pProcess.Id != Environment.ProcessId);

        foreach (Process process in processExecutables)
        {
            // Tue le processus, ainsi que tous ses enfants
            process.Kill(true);
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// If the service exe is missing, sc.exe is asked to stop the service by its fixed name. The
    /// method waits for it and always reports success, whatever sc.exe returns. Otherwise the exe's
    /// "-stop" must exit with 0.
    /// </summary>
    public IRetourAvecErreur StopService(string pathExeProduit)
    {
        // A missing exe cannot be asked to stop itself, so sc.exe from the system directory is
        // started instead, without a window.
        if (!FileHelper.IsFichierExiste(pathExeProduit))
        {
            // Stop updater service even when can't stop when file not exists, so force stop
            ProcessStartInfo pinfo = new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "sc.exe"), "stop " + ConstanteInstaller.NOM_SERVICE_SERVEUR);
            pinfo.UseShellExecute = false;
            pinfo.CreateNoWindow = true;
            using Process p = new Process();
            p.StartInfo = pinfo;
            p.Start();
            p.WaitForExit();
            return RetourAvecErreur.OperationReussie;
        }
        // No process returned, or any non-zero exit code, counts as failure. The message shows the
        // exit code, which is empty when there was no process.
        using (Process? process = ProcessHelper.Start(pathExeProduit, "-stop", false, false, false, false))
        {
            process?.WaitForExit();

            if (process == null || process.ExitCode != 0)
            {
                return new RetourAvecErreur(false, $"Le produit n'a pas pu s'arreter: stop code {process?.ExitCode}.");
            }
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Delegates straight to IISHelper, which reads the port for the site found at cheminCenter.
    /// </summary>
    public RetourAvecErreur<int> GetPortCenter(string cheminCenter)
    {
        return IISHelper.GetPortCenter(cheminCenter);
    }

    /// <summary>
    /// Unpacks the server files with shortcuts always created, then runs the exe's silent install
    /// with optional account and server password arguments. The install must exit with 0.
    /// </summary>
    private static RetourAvecErreur InstallerService(string cheminFichier, string cheminDossierInstallation, string cheminExe, bool isIconeACreer, ProduitAInstaller.InstallateurServiceBE installateur)
    {
        RetourAvecErreur resultat = InstallerFichiers(EnumProduit.BusinessEvolutionServer, cheminFichier, cheminDossierInstallation, cheminExe, true, isIconeACreer);
        if (!resultat.IsOperationReussie)
        {
            return resultat;
        }

        string parametreService = string.Empty;
        if (!string.IsNullOrEmpty(installateur.Login))
        {
            // The service password is decrypted with the login as key, so it decrypts only with
            // the login it was encrypted for. With no login, no account arguments are passed.
            string motDePasseService = MyDES.DeCrypter(installateur.ServiceMotDePasse, installateur.Login);
            parametreService = " /login:" + installateur.Login + " /password:" + motDePasseService;
        }

        string parametreServer = string.Empty;
        if (!string.IsNullOrEmpty(installateur.ServerMotDePasse))
        {
            // The server password uses a fixed key instead of the login. When it is empty, no
            // /serverpassword argument is added.
            string motDePasseServer = MyDES.DeCrypter(installateur.ServerMotDePasse, "DES_KEY_PLACEHOLDER");
            parametreServer = " /serverpassword:" + motDePasseServer;
        }

        // Example: login "svc" with password "p" and no server password gives "/install /qn
        // /login:svc /password:p  ", with the two trailing spaces coming from the template.
        using (Process? process = ProcessHelper.Start(cheminExe, $"/install /qn{parametreService} {parametreServer} ", false, false, false, false))
        {
            process?.WaitForExit();

            if (process == null || process.ExitCode != 0)
            {
                return new RetourAvecErreur(false, "L'installation du service a échoué.");
            }

            return RetourAvecErreur.OperationReussie;
        }
    }

    /// <summary>
    /// Unpacks and makes shortcuts, then puts cheminManager at the front of the machine PATH and
    /// registers it. The PATH change is kept even if the registry step fails.
    /// </summary>
    private static RetourAvecErreur InstallerManager(EnumProduit produit, string cheminFichier, string cheminDossierInstallation, string cheminExe, bool isRaccourciACreer, bool isIconeACreer, string cheminManager)
    {
        RetourAvecErreur resultat = InstallerFichiers(produit, cheminFichier, cheminDossierInstallation, cheminExe, isRaccourciACreer, isIconeACreer);
        if (!resultat.IsOperationReussie)
        {
            return resultat;
        }

        AjoutPath(cheminManager);
        return RegistryHelper.AddRegistryIfAbsent_Updater(cheminManager);
    }

    /// <summary>
    /// Like InstallerManager but with no shortcuts and no registry step: the files first, then the
    /// PATH entry, which AjoutPath adds only once.
    /// </summary>
    private static RetourAvecErreur InstallerShared(EnumProduit produit, string cheminFichier, string cheminDossierInstallation, string cheminExe, string cheminAjoutPath)
    {
        RetourAvecErreur resultat = InstallerFichiers(produit, cheminFichier, cheminDossierInstallation, cheminExe, false, false);
        if (!resultat.IsOperationReussie)
        {
            return resultat;
        }

        AjoutPath(cheminAjoutPath);
        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Unpacks as the BuilderAddins product with an empty exe path. Shortcuts are off, so that
    /// empty path is never checked. RegistryHelper then sets MANAGER_HOME from the folder and
    /// platform.
    /// </summary>
    private static RetourAvecErreur InstallerCenterService(string cheminFichier, string cheminRepertoireDInstallation, EnumPlatform platform)
    {
        try
        {
            RetourAvecErreur resultat = InstallerFichiers(EnumProduit.BusinessEvolutionBuilderAddins, cheminFichier, cheminRepertoireDInstallation, string.Empty, false, false);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            RetourAvecErreur resultatService = RegistryHelper.AddSystemVariable_MANAGER_HOME(cheminRepertoireDInstallation, platform);
            if (!resultatService.IsOperationReussie)
            {
                return resultatService;
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// The exe must exist even when no desktop icon is wanted, because the program shortcut is
    /// always created. Both use the product label as their name. A failed desktop icon returns
    /// before the program shortcut is made.
    /// </summary>
    private static RetourAvecErreur CreerIconeBureau(string cheminExe, EnumProduit produit, bool isIconeACreer)
    {
        if (!FileHelper.IsFichierExiste(cheminExe))
        {
            return new RetourAvecErreur(false, $"Impossible de créer les raccourcis du produit {produit}, fichier introuvable :" + Environment.NewLine + cheminExe);
        }

        if (isIconeACreer)
        {
            RetourAvecErreur resultatIcone = IconeHelper.CreerIconeBureau(EnumProduitHelper.GetLibelle(produit), cheminExe, null);
            if (!resultatIcone.IsOperationReussie)
            {
                return resultatIcone;
            }
        }

        return IconeHelper.CreerRaccourciProgramme(EnumProduitHelper.GetLibelle(produit), cheminExe, null);
    }

    /// <summary>
    /// Removes the program shortcut, then the desktop icon, and stops at the first failure, so the
    /// icon stays if the first removal fails.
    /// </summary>
    private static RetourAvecErreur SupprimerRaccourcis(string libelleProduit)
    {
        RetourAvecErreur resultat = IconeHelper.SupprimerRaccourciProgramme(libelleProduit);
        if (!resultat.IsOperationReussie)
        {
            return resultat;
        }

        resultat = IconeHelper.SupprimerIconeBureau(libelleProduit);
        if (!resultat.IsOperationReussie)
        {
            return resultat;
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Starts the IIS site only when one is found at the given physical path. Otherwise the lookup
    /// result, success or error, is converted and returned without starting anything.
    /// </summary>
    public RetourAvecErreur StartCenterSiInstalled(string centerCheminRepertoireProduit)
    {
        RetourAvecErreur<bool> retourSiteWeb = IISHelper.IsWebsiteExistsByPhysicalPath(centerCheminRepertoireProduit);
        if (retourSiteWeb.IsOperationReussie && retourSiteWeb.Retour)
        {
            return IISHelper.StartSite(centerCheminRepertoireProduit);
        }

        return RetourAvecErreurHelper.ToRetourAvecErreur(retourSiteWeb);
    }
    #endregion

    #region Private

    /// <summary>
    /// The order matters. The five JSON settings files are moved to ".bak" before unpacking, so the
    /// archive's copies cannot replace the site's own settings. They are moved back right after
    /// unpacking, or when it fails, before IIS is touched.
    /// </summary>
    private static RetourAvecErreur InstallerSiteCenter(string cheminFichier, int port, string cheminRepertoireDInstallation, bool sansInstaller)
    {
        try
        {
            // These are the settings files kept across an update. BackupFiles skips any that do
            // not exist yet.
            List<string> pathFiles = new List<string>
            {
                cheminRepertoireDInstallation + @"\ThirdPartyCenter.json",
                cheminRepertoireDInstallation + @"\PackageCenter.json",
                cheminRepertoireDInstallation + @"\ProduitsCenter.json",
                cheminRepertoireDInstallation + @"\WebCenter.runtimeconfig.json",
                cheminRepertoireDInstallation + @"\WebCenter.json"
            };

            RetourAvecErreur resultat = BackupFiles(pathFiles);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            // The backups are restored on an unpack failure too. That restore's own result is
            // ignored, so the unpack error is the one reported.
            resultat = PackageHelper.Deployer(cheminFichier, cheminRepertoireDInstallation, EnumProduit.BusinessEvolutionCenter);
            if (!resultat.IsOperationReussie)
            {
                RestoreBackupFile(pathFiles);
                return resultat;
            }

            // Each .bak is moved over the copy just unpacked, so the archive's version of these
            // five files is discarded.
            resultat = RestoreBackupFile(pathFiles);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            // IIS setup comes after the files are in place. CreerSiteCenter skips creation when
            // the site exists or sansInstaller is set, while AjouterApplicationsCenter still runs
            // in both cases.
            resultat = CreerSiteCenter(port, cheminRepertoireDInstallation, sansInstaller);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            resultat = AjouterApplicationsCenter(cheminRepertoireDInstallation);
            return resultat;
        }
        catch (Exception e)
        {
            Journal.EcrireException(e);
            return new RetourAvecErreur(e, true);
        }
    }

    /// <summary>
    /// Adds the Export and Public IIS applications under the Center site, each with its own
    /// LocalSystem pool. It returns success without changes unless both folders exist and the
    /// Center site is found.
    /// </summary>
    private static RetourAvecErreur AjouterApplicationsCenter(string cheminRepertoire)
    {
        try
        {
            if (!Directory.Exists(cheminRepertoire + @"\Public") || !Directory.Exists(cheminRepertoire + @"\Export"))
            {
                return RetourAvecErreur.OperationReussie;
            }

            RetourAvecErreur<bool> retourSiteWeb = IsSiteWebInstalle(cheminRepertoire, "Center");
            // TryGetRetour fails when the lookup itself errored, and that error is returned rather
            // than treating the site as absent.
            if (!retourSiteWeb.TryGetRetour(out bool isRightInstall))
            {
                return RetourAvecErreurHelper.ToRetourAvecErreur(retourSiteWeb);
            }

            if (!isRightInstall)
            {
                return RetourAvecErreur.OperationReussie;
            }

            // The pools are created before the applications that name them, since each application
            // is bound to its pool by name.
            RetourAvecErreur resultat = IISHelper.CreerPoolApplication("CenterExportPool", false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            resultat = IISHelper.CreerPoolApplication("CenterPublicPool", false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            // Path.Join keeps the leading backslash of the second part and adds none of its own,
            // so "C:\Center" gives "C:\Center\Export".
            resultat = IISHelper.CreerApplication("Center", "Export", Path.Join(cheminRepertoire, @"\Export"), "CenterExportPool");
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            resultat = IISHelper.CreerApplication("Center", "Public", Path.Join(cheminRepertoire, @"\Public"), "CenterPublicPool");
            return resultat;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// Creates the Center site with its Api and Auth applications, each on its own LocalSystem pool
    /// in integrated mode. It returns success without changes when sansInstaller is set or the site
    /// is found by path or name, so an existing site keeps its old port.
    /// </summary>
    private static RetourAvecErreur CreerSiteCenter(int port, string cheminRepertoire, bool sansInstaller)
    {
        try
        {
            if (sansInstaller)
            {
                return RetourAvecErreur.OperationReussie;
            }

            RetourAvecErreur<bool> retourSiteWeb = IsSiteWebInstalle(cheminRepertoire, "Center");
            if (!retourSiteWeb.TryGetRetour(out bool isSiteExiste))
            {
                return RetourAvecErreurHelper.ToRetourAvecErreur(retourSiteWeb);
            }

            if (isSiteExiste)
            {
                return RetourAvecErreur.OperationReussie;
            }

            // The site's pool has the same name as the site, "Center", and must exist before
            // CreerSite refers to it.
            RetourAvecErreur resultat = IISHelper.CreerPoolApplication("Center", false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            resultat = IISHelper.CreerPoolApplication("CenterApiPool", false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            resultat = IISHelper.CreerPoolApplication("CenterAuthPool", false, ManagedPipelineMode.Integrated, ProcessModelIdentityType.LocalSystem, string.Empty);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            // The site root is the WebCenter subfolder, not the install folder itself. Api and
            // Auth sit beside it as separate applications with their own pools.
            resultat = IISHelper.CreerSite("Center", "http", port, cheminRepertoire + @"\WebCenter", "Center", string.Empty);
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            resultat = IISHelper.CreerApplication("Center", "Api", cheminRepertoire + @"\Api", "CenterApiPool");
            if (!resultat.IsOperationReussie)
            {
                return resultat;
            }

            resultat = IISHelper.CreerApplication("Center", "Auth", cheminRepertoire + @"\Auth", "CenterAuthPool");
            return resultat;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true);
        }
    }

    /// <summary>
    /// Renames each existing file to name.bak, replacing any older .bak, and skips absent files. If
    /// a move throws, the files already moved stay renamed and the error message is returned.
    /// </summary>
    private static RetourAvecErreur BackupFiles(List<string> pathFiles)
    {
        try
        {
            foreach (string pathFile in pathFiles.Where(File.Exists))
            {
                File.Move(pathFile, pathFile + ".bak", true);
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception e)
        {
            Journal.EcrireException(e);
            return new RetourAvecErreur(false, e.Message);
        }
    }

    /// <summary>
    /// Only files with a .bak are restored, each replacing the current file, so a file with no
    /// backup keeps whatever the package unpacked.
    /// </summary>
    private static RetourAvecErreur RestoreBackupFile(List<string> pathFiles)
    {
        try
        {
            foreach (string pathFile in pathFiles.Where(pathFile => File.Exists(pathFile + ".bak")))
            {
                File.Move(pathFile + ".bak", pathFile, true);
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception e)
        {
            Journal.EcrireException(e);
            return new RetourAvecErreur(false, e.Message);
        }
    }

    /// <summary>
    /// Looks for the Microsoft.NETCore.App shared runtime folder with the product's major version,
    /// at or above the required version.
    /// </summary>
    private static RetourAvecErreur<bool> IsInstalledMicrosoftEdgeWebView2Runtime(Produit thirdParty)
    {
        return GenericIsInstalledDotNetBundle("Microsoft.NETCore.App", thirdParty);
    }

    /// <summary>
    /// Three checks in order: the ASP.NET Core shared runtime, then IIS, then the IIS module file.
    /// Without IIS the runtime result alone decides, so the module file is required only where IIS
    /// is installed.
    /// </summary>
    private static RetourAvecErreur<bool> IsInstalledDotNetHostingBundle(Produit thirdParty)
    {
        RetourAvecErreur<bool> retourKB = GenericIsInstalledDotNetBundle("Microsoft.AspNetCore.App", thirdParty);
        if (!retourKB.TryGetRetour(out bool isKBInstalled))
        {
            return retourKB;
        }

        if (!isKBInstalled)
        {
            return retourKB;
        }

        RetourAvecErreur<bool> retourIIS = IISHelper.IsIISInstalled();
        if (!retourIIS.TryGetRetour(out bool isIISInstalled))
        {
            return retourIIS;
        }

        if (!isIISInstalled)
        {
            return retourKB;
        }

        return IsInstallWebCoreModuleFile();
    }

    private static RetourAvecErreur<bool> IsInstallWebCoreModuleFile()
    {
        try
        {
            // Any exception while testing becomes a failed result carrying false and a message,
            // instead of propagating to the caller.
            return (RetourAvecErreur<bool>)FileHelper.IsFichierExiste(CheminSysteme.ModuleAspNetCore);
        }
        catch (Exception e)
        {
            return new RetourAvecErreur<bool>(e, false, "Impossible de tester l'installation du module WebCore.");
        }
    }

    /// <summary>
    /// Installed means a folder under dotnet\shared\&lt;is64BitKeyPath&gt; whose name parses as a
    /// version with the same major and at least the required version. Example for 5.0.2: "5.0.17"
    /// matches, "5.0.1" is too old, "6.0.0" has another major, and "temp" is skipped.
    /// </summary>
    private static RetourAvecErreur<bool> GenericIsInstalledDotNetBundle(string is64BitKeyPath, Produit thirdParty)
    {
        // The product version, converted to a string, must be text that Version can parse, or the
        // constructor throws here before any folder is checked.
        Version version = new Version((string)thirdParty.Version);
        string rootPath;
        // The 64-bit Program Files is used only for an X64 product on a 64-bit system. Every other
        // case looks under Program Files (x86).
        if (thirdParty.Platform == EnumPlatform.X64 && Environment.Is64BitOperatingSystem)
        {
            rootPath = CheminSysteme.ProgramFiles;
        }
        else
        {
            rootPath = CheminSysteme.ProgramFilesX86;
        }

        // Exemple version ==5.0.2:("C:\Program Files\dotnet\shared\Microsoft.AspNetCore.App\")
        string runtimePath = Path.Combine(rootPath, @"dotnet\shared", is64BitKeyPath);
        // A missing runtime folder means not installed, reported as a success whose value is
        // false.
        if (!DirectoryHelper.IsDossierExiste(runtimePath))
        {
            return RetourAvecErreurHelper.Create(false);
        }

        foreach (string directory in DirectoryHelper.EnumererDossiers(runtimePath, true, null, false))
        {
            if (Version.TryParse(DirectoryHelper.GetNomDossier(directory), out Version version2) && version2.Major == version.Major && version2 >= version)
            {
                return RetourAvecErreurHelper.Create(true);
            }
        }

        return RetourAvecErreurHelper.Create(false);
    }

    private static RetourAvecErreur InstallerMicrosoftEdgeWebView2Runtime(string cheminFichierExe)
    {
        return InstallerExecutable(cheminFichierExe, "/install /quiet /norestart", EnumProduit.ThirdPartyDotnet);
    }

    private static RetourAvecErreur InstallerKBNetFx4_8(string cheminFichierExe)
    {
        return InstallerExecutable(cheminFichierExe, "/q /norestart", EnumProduit.ThirdPartyFramework);
    }

    /// <summary>
    /// The MSI path is quoted so that a folder with spaces stays one argument to msiexec, and /qn
    /// runs it with no UI.
    /// </summary>
    private static RetourAvecErreur InstallerKBIISUrlReWrite(string cheminFichierMsi)
    {
        return InstallerExecutable("msiexec", "/i \"" + cheminFichierMsi + "\" /qn", EnumProduit.ThirdPartyURLRewrite);
    }

    private static RetourAvecErreur InstallerKBOfficeOpenXMLUrl(string cheminFichierExe)
    {
        return InstallerExecutable(cheminFichierExe, "/install /quiet /norestart", EnumProduit.ThirdPartyVcRedist);
    }

    /// <summary>
    /// A failed install is retried as a repair only when the module file can be checked and is
    /// missing. If the check errors or the file is present, the original failure is returned.
    /// </summary>
    private static RetourAvecErreur InstallerDotNetHostingBundle(string cheminFichierExe, MyVersion version)
    {
        RetourAvecErreur resultat = InstallerExecutable(cheminFichierExe, "/install /quiet /norestart", EnumProduit.ThirdPartyDotnetBundle);
        if (resultat.IsOperationReussie)
        {
            return resultat;
        }

        if (!IsInstallWebCoreModuleFile().TryGetRetour(out bool isWebCoreInstalled))
        {
            return resultat;
        }

        if (isWebCoreInstalled)
        {
            return resultat;
        }

        return ReparerDotNetHostingBundle(cheminFichierExe, version);
    }

    private static RetourAvecErreur ReparerDotNetHostingBundle(string cheminFichierExe, MyVersion version)
    {
        RetourAvecErreur resultat = InstallerExecutable(cheminFichierExe, "/repair /quiet /norestart", EnumProduit.ThirdPartyDotnetBundle);
        if (!resultat.IsOperationReussie)
        {
            // The repair error replaces the generic one and names the required version in two
            // parts, so "8.0.3" is shown as "8.0".
            return new RetourAvecErreur(false,
                string.Format(Traduction.rs_ErreurInstall0, Traduction.rs_dotnetHostingBundleDetailled),
                string.Format(Traduction.rs_DetailErreurInstallDotNetBundle, new Version((string)version).ToString(2)));
        }

        return resultat;
    }

    private static RetourAvecErreur InstallerKBOfficeOpenXML(string cheminFichierExe)
    {
        return InstallerExecutable(cheminFichierExe, "/quiet /norestart", EnumProduit.ThirdPartyWebView);
    }

    /// <summary>
    /// Runs the installer silently and waits for it. No process returned, or any non-zero exit
    /// code, gives a translated failure naming the product label, and exceptions from starting it
    /// are logged and returned.
    /// </summary>
    private static RetourAvecErreur InstallerExecutable(string cheminFichierExe, string parametre, EnumProduit produit)
    {
        try
        {
            using (Process? process = ProcessHelper.Start(cheminFichierExe, parametre, false, false, false, false))
            {
                process?.WaitForExit();

                if (process == null || process.ExitCode != 0)
                {
                    return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurInstall0, produit.GetLibelle()));
                }

                return RetourAvecErreur.OperationReussie;
            }
        }
        catch (Exception e)
        {
            Journal.EcrireException(e);
            return new RetourAvecErreur(e, true);
        }
    }
    #endregion
}
