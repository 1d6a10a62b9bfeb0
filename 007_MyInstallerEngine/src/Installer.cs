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
public sealed class Installer : IInstaller
{
    #region Const

    private static readonly string SysNativPath = Environment.SystemDirectory + "\\WindowsPowerShell\\v1.0\\powershell.exe";

    private const string c_CleCheminMaintenance = "Maintenance";
    private const string c_ExtensionSauvegarde = ".bak";

    private const string c_RepertoireRuntimes = "dotnet\\shared";
    private const string c_RuntimeDesktop = "Microsoft.WindowsDesktop.App";
    private const string c_RuntimeAspNet = "Microsoft.AspNetCore.App";

    private const string c_ArgumentsInstallationSilencieuse = "/install /quiet /norestart";
    private const string c_ArgumentsInstallationDesktop32 = "/q /norestart";
    private const string c_ArgumentsInstallationEntreprise64 = "/passive /norestart";
    private const string c_ArgumentsReparationSilencieuse = "/repair /quiet /norestart";
    private const string c_Msiexec = "msiexec.exe";

    private const string c_Protocole = "http";
    private const string c_RepertoireApi = "\\Api";
    private const string c_PoolApi = "CenterApi";
    private const string c_RepertoireSitePort = "\\Port";
    private const string c_PoolSitePort = "CenterPortPool";
    private const string c_NomSitePort = "CenterPort";
    private const string c_HoteSitePort = "localhost";
    private const string c_UrlLocale = "http://localhost:";
    private const string c_IconeSitePort = "\\favicon.ico";
    private const string c_RepertoireClient = "\\Client";
    private const string c_RepertoireAdmin = "\\Admin";
    private const string c_PoolAdmin = "CenterAdmin";
    private const string c_PoolClient = "CenterClient";
    private const string c_PoolHub = "CenterHub";
    private const string c_PoolService = "CenterService";

    #endregion

    #region Methodes Private

    /// <summary>
    /// Installer l'exe maintenance
    /// </summary>
    /// <param name="cheminFichierAInstaller">Chemin du fichier installateur</param>
    /// <param name="cheminRepertoireDInstallation">Chemin d'installation du produit</param>
    private static RetourAvecErreur Install(string cheminFichierAInstaller, string cheminRepertoireDInstallation)
    {
        RetourAvecErreur<string> retour = Verificateur.GetCheminInstallation(c_CleCheminMaintenance);
        return retour.TryGetRetour(out var cheminInstallation)
                   ? Verificateur.InstallerMaintenance(cheminInstallation, cheminFichierAInstaller, cheminRepertoireDInstallation)
                   : retour.ToRetourAvecErreur();
    }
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
        switch (produit)
        {
            case EnumProduit.Ensemble:
                return IsAnyOfficeProcessRunning();
            case EnumProduit.WebApi:
                return false;
            case EnumProduit.Center:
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
        var openIisRetour = IISHelper.CheckIfIISIsInstalled();
        if (!openIisRetour.TryGetRetour(out var retour))
        {
            return openIisRetour.ToRetour(EnumRetourInstallation.Erreur);
        }

        if (retour) return RetourAvecErreurHelper.Create(EnumRetourInstallation.Ok);
        var installIIS = IISHelper.InstallIIS();
        return installIIS.IsOperationReussie ? EnumRetourInstallation.AEteInstalle : installIIS.ToRetour(EnumRetourInstallation.Erreur);
    }

    /// <summary>
    /// Définie si ce produit est déjà installé sur la machine
    /// </summary>
    public RetourAvecErreur<bool> IsInstalledThirdParty(Produit thirdParty)
    {
        switch (thirdParty.EnumProduit)
        {
            case EnumProduit.VsRuntimeX64:
                return CheckVsRuntimeRetour(thirdParty);
            case EnumProduit.NetDesktop64:
                return RegistryHelper.GetIsNetDesktop64Installed(thirdParty);
            case EnumProduit.NetDesktop32:
                return RegistryHelper.GetIsNetDesktop32Installed(thirdParty.Version);
            case EnumProduit.NetRuntimeX64:
                return CheckNetRuntimeRetour(thirdParty);
            case EnumProduit.NetEntreprise64:
                return RegistryHelper.GetIsNetEntreprice64Installed(thirdParty.Version);
            case EnumProduit.NetEntreprise32:
                return RegistryHelper.GetIsNetEntreprice32Installed(thirdParty);
            default:
                return new RetourAvecErreur<bool>(Traduction.rs_TypeProduitIncorrect, null);
        }
    }

    /// <summary>
    /// Arrêter les services ou application associées à un produit.
    /// </summary>
    public IRetourAvecErreur StopProduit(EnumProduit produit, string pathExeProduit)
    {
        return produit switch
        {
            EnumProduit.Maintenance => RetourAvecErreur.OperationReussie,
            EnumProduit.Center => StopEnsembleParExe(pathExeProduit),
            EnumProduit.Ensemble => StopEnsemble(),
            EnumProduit.WebApi => RetourAvecErreur.OperationReussie,
            _ => StopProduitParExe(pathExeProduit)
        };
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
            case EnumProduit.Center:
                if (produitAInstaller.Installateur == null)
                {
                    throw new InterneException(Traduction.InstallateurInformationsInvalide);
                }

                return Install(produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.CheminInstallCenter,
                               produitAInstaller.CheminExeProduit,
                               produitAInstaller.IsIconeACreer,
                               produitAInstaller.Installateur.Value);

            case EnumProduit.WebApi:
                return Install(produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.PortSiteCenter,
                               produitAInstaller.CheminInstallCenter,
                               produitAInstaller.IsSansInstallerCenterDansIIS);

            case EnumProduit.Ensemble:
                return Install(produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.Produit.Platform);

            case EnumProduit.VsRuntimeX64:
                return Install_VsRuntimeX64(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.NetDesktop64:
                return Install_NetDesktop64(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.NetDesktop32:
                return Install_NetDesktop32(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.NetRuntimeX64:
                return Install_NetRuntimeX64(produitAInstaller.CheminFichierAInstaller, produitAInstaller.Produit.Version);

            case EnumProduit.NetEntreprise64:
                return Install_NetEntreprise64(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.NetEntreprise32:
                return Install_NetEntreprise32(produitAInstaller.CheminFichierAInstaller);

            case EnumProduit.Maintenance:
                return Install(produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation);

            case EnumProduit.Watcher:
                return Install(EnumProduit.Watcher,
                               produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.CheminExeProduit,
                               true, produitAInstaller.IsIconeACreer,
                               DirectoryHelper.GetCheminCompletParent(produitAInstaller.CheminExeProduit));

            case EnumProduit.Observateur:
                return Install(EnumProduit.Observateur,
                               produitAInstaller.CheminFichierAInstaller,
                               produitAInstaller.CheminRepertoireDInstallation,
                               produitAInstaller.CheminExeProduit,
                               DirectoryHelper.GetCheminCompletParent(produitAInstaller.CheminExeProduit));

            case EnumProduit.Creator:
                return Install_Creator(produitAInstaller.Produit.EnumProduit,
                                       produitAInstaller.CheminFichierAInstaller,
                                       produitAInstaller.CheminRepertoireDInstallation,
                                       produitAInstaller.CheminExeProduit,
                                       true,
                                       produitAInstaller.IsIconeACreer);

            default:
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
        string valeur = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
        if (string.IsNullOrEmpty(valeur))
        {
            return;
        }

        if (valeur.Contains(chemin, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        valeur = chemin + Path.PathSeparator + valeur;
        Environment.SetEnvironmentVariable("PATH", valeur, EnvironmentVariableTarget.Machine);
    }

    /// <summary>
    /// Effectue l'action de démarrage
    /// </summary>
    /// <param name="command">Commande powersell</param>
    public RetourAvecErreur ActionStartUp(string command)
    {
        try
        {
            string tempName = Path.ChangeExtension(Path.GetTempFileName(), ".ps1");

            using (FileStream fs = File.Create(tempName))
            {
                var info = new UTF8Encoding(true).GetBytes(command);
                fs.Write(info, 0, info.Length);
            }

            return RegistryHelper.GetIsInstallUpdate(tempName);
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(false, ex.Message, null);
        }
    }

    /// <summary>
    /// Supprimer le produit de la machine
    /// </summary>
    public IRetourAvecErreur SupprimerProduit(EnumProduit produit, string cheminRepertoireProduit, string cheminExe)
    {
        try
        {
            if (FileHelper.IsFichierExiste(cheminExe))
            {
                // Arréter le produit
                IRetourAvecErreur retourArreterProduit = StopProduit(produit, cheminExe);
                if (!retourArreterProduit.IsOperationReussie)
                {
                    return retourArreterProduit;
                }

                // Stopper tous les services si l'exe existe
                if (produit == EnumProduit.Center)
                {
                    using var process2 = ProcessHelper.Start(cheminExe, "-stop", false, false, false);
                    process2?.WaitForExit();
                }
            }

            // Arreter les services démarré par une autre package de MyPackageManager comme ici MyCenterAgentRole
            if (produit == EnumProduit.Ensemble)
            {
                RegistryHelper.Stop_MyCenterAgentRole();
            }

            // Supprimer la clé registry de l'observateur
            if (produit == EnumProduit.Watcher)
            {
                RetourAvecErreur retourSupression = RegistryHelper.SupprimerCleRegistryObservateur();
                if (!retourSupression.IsOperationReussie)
                {
                    return retourSupression;
                }
            }

            // Supprimer le répertoire
            if (!StringHelper.IsStringNullOrEmpty(cheminRepertoireProduit) && DirectoryHelper.IsDossierExiste(cheminRepertoireProduit))
            {
                Directory.Delete(cheminRepertoireProduit, true);
            }

            // Supprimer les raccourcis du produit
            RetourAvecErreur retourDesinstallerAjoutSUpprogramme = DesintallAjoutSupProgramme(EnumProduitHelper.GetLibelle(produit));
            if (!retourDesinstallerAjoutSUpprogramme.IsOperationReussie)
            {
                return retourDesinstallerAjoutSUpprogramme;
            }

            // Pour le produit WebApi, supprimer aussi les raccourcis du site associé.
            if (produit == EnumProduit.WebApi)
            {
                retourDesinstallerAjoutSUpprogramme = DesintallAjoutSupProgramme(Traduction.rs_PowerShellObservateur);
                if (!retourDesinstallerAjoutSUpprogramme.IsOperationReussie)
                {
                    return retourDesinstallerAjoutSUpprogramme;
                }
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
    /// Vérifie la cohérence du updater
    /// </summary>
    public IRetourAvecErreur VerifierCoherenceUpdater(string cheminService, string cheminManager)
    {
        if (DirectoryHelper.IsDossierExiste(cheminManager))
        {
            // Ajouter le updater dans la liste des variables d'environnement
            AjouterSystemEnvironmentVariable(cheminManager);

            // Ajouter la cle de registry updater
            var retourRegistryUpdater = RegistryHelper.AddRegistryIfAbsent_Updater(cheminManager);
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
        RetourAvecErreur retour = PackageHelper.Deployer(cheminFichierAInstaller, cheminRepertoireDInstallation, produit);
        if (!retour.IsOperationReussie)
        {
            return retour;
        }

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

    private static RetourAvecErreur<bool> GetIsProduitToKill(string pathExeProduit)
        => Process.GetProcessesByName(PathHelper.GetNomFichier(pathExeProduit, false)).Any();

    private static RetourAvecErreur<bool> IsCenterEnCours(string pathExeProduit)
        => Process.GetProcessesByName(PathHelper.GetNomFichier(pathExeProduit, false))
                  .Any(p => p.Id != Environment.ProcessId);

    /// <summary>
    /// Conditions pour tuer le Service
    /// </summary>
    public RetourAvecErreur<bool> CanStopService(string pathExeProduit)
    {
        if (!FileHelper.IsFichierExiste(pathExeProduit))
            return new RetourAvecErreur<bool>(true, true, null, null, false, null);

        using Process? p = ProcessHelper.Start(pathExeProduit, "-canstop", false, false, false);
        p?.WaitForExit();

        if (p == null || p.ExitCode is -1)
            return new RetourAvecErreur<bool>(Traduction.rs_ErreurDetectionArretProduits, null);

        return new RetourAvecErreur<bool>(p.ExitCode is 0, true, null, null, false, null);
    }

    private static RetourAvecErreur<bool> IsAnyOfficeProcessRunning()
    {
        var toutEnsembleConnu = GetToutEnsembleConnu();
        return toutEnsembleConnu.Any();
    }

    private static RetourAvecErreur<bool> CheckIfCenterIsRunning(string cheminCenter, string nomSite)
    {
        RetourAvecErreur<bool> retourIIS = IISHelper.CheckIfIISIsInstalled();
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
        IEnumerable<Process> processus = Process.GetProcessesByName(PathHelper.GetNomFichier(pathExeProduit, false));

        foreach (Process p in processus)
        {
            p.Kill(true);
        }

        return RetourAvecErreur.OperationReussie;
    }

    private static IRetourAvecErreur StopEnsembleParExe(string pathExeEnsemble)
    {
        IEnumerable<Process> processus =
            Process.GetProcessesByName(PathHelper.GetNomFichier(pathExeEnsemble, false))
                   .Where(p => p.MainModule != null && !MyPath.IsCheminIdentique(p.MainModule.FileName, MyPath.CheminExecutable));

        foreach (Process p in processus)
        {
            p.Kill(true);
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Stopper le service du produit en parlant directement à son exe
    /// </summary>
    /// <param name="pathExeProduit">Exe pour arrêter le service</param>
    public IRetourAvecErreur StopService(string pathExeProduit)
    {
        if (!FileHelper.IsFichierExiste(pathExeProduit))
        {
            ProcessStartInfo psi = new ProcessStartInfo(SysNativPath, " -command \"get-service '" + MyGlobal.FW.Classe.Produit.c_NomServiceProduit + "' | restart-service\"")
                                   {
                                       UseShellExecute = false,
                                       CreateNoWindow = true
                                   };

            Process p = new Process
                        {
                            StartInfo = psi
                        };
            p.Start();
            p.WaitForExit();

            return RetourAvecErreur.OperationReussie;
        }

        using (Process? p = ProcessHelper.Start(pathExeProduit, "-stop", false, false, false))
        {
            p?.WaitForExit();

            if (p == null || p.ExitCode != 0)
            {
                return new RetourAvecErreur(false, string.Format(Traduction.ErreurStopServiceCenter, p?.ExitCode), null);
            }
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Récupérer le port du center avec IIS
    /// </summary>
    public RetourAvecErreur<int> GetPortCenter(string cheminCenter)
    {
        return IISHelper.GetPortDuSite(cheminCenter);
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
        RetourAvecErreur retourInstallerService = Install(EnumProduit.Center,
                                                          cheminFichierAInstaller,
                                                          cheminInstallManager,
                                                          cheminExeProduit,
                                                          true,
                                                          isIconeACreer);
        if (!retourInstallerService.IsOperationReussie)
        {
            return retourInstallerService;
        }

        string serviceArguments = string.Empty;

        // Ajouter le login de l'utilisateur du service
        if (!string.IsNullOrEmpty(installateur.Login))
        {
            string servicePassword =
                MyDES.DeCrypter(installateur.ServiceMotDePasse, installateur.Login);
            serviceArguments = "-loginService " + EchapperArgument(installateur.Login) + " -passwordService " + EchapperArgument(servicePassword);
        }

        string serverArguments = string.Empty;

        // Ajouter le password du service manager
        if (!string.IsNullOrEmpty(installateur.ServerMotDePasse))
        {
            string serverPassword =
                MyDES.DeCrypter(installateur.ServerMotDePasse, Traduction.Administrateur);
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
        string echappe = Regex.Replace(valeur ?? string.Empty, @"(\\*)""", @"$1$1\""");
        echappe = Regex.Replace(echappe, @"(\\+)$", "$1$1");
        return "\"" + echappe + "\"";
    }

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

    private static RetourAvecErreur Install(string cheminFichierAInstaller,
                                            string cheminRepertoireDInstallation,
                                            EnumPlatform platform)
    {

        try
        {
            // Serveur MSI
            RetourAvecErreur retour = Install(EnumProduit.Serveur,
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

    private static RetourAvecErreur Install_Creator(EnumProduit produit,
                                                    string cheminFichierAInstaller,
                                                    string cheminRepertoireDInstallation,
                                                    string cheminExeProduit,
                                                    bool isRaccourcisACreer,
                                                    bool isIconeACreer)
    {
        try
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

            // Observateur clé de registre pour le démarrage automatique
            var retourCleRegistre = RegistryHelper.AjouterCleRegistryObservateur(cheminRepertoireDInstallation);
            if (!retourCleRegistre.IsOperationReussie)
            {
                return retourCleRegistre;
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
        if (!FileHelper.IsFichierExiste(cheminExeProduit))
        {
            return new RetourAvecErreur(false, string.Format(Traduction.rs_CheminIntrouvable, produit) + Environment.NewLine +
                                                               cheminExeProduit, null);
        }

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
        RetourAvecErreur<bool> retourIIS = IISHelper.CheckIfIISIsInstalled();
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
            List<string> fichiersConserves = new List<string>
            {
                cheminInstallCenter + "\\appsettings.json",
                cheminInstallCenter + "\\appsettings.Production.json",
                cheminInstallCenter + "\\web.config",
                cheminInstallCenter + "\\nlog.config",
                cheminInstallCenter + "\\connectionstrings.json"
            };

            RetourAvecErreur retour = SauvegarderFichiers(fichiersConserves);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = PackageHelper.Deployer(cheminFichierAInstaller, cheminInstallCenter, EnumProduit.WebApi);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = RestaurerFichiers(fichiersConserves);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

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
            if (!Directory.Exists(cheminCenter + c_RepertoireApi))
            {
                return RetourAvecErreur.OperationReussie;
            }

            RetourAvecErreur<bool> retourSite = CheckIfCenterIsRunning(cheminCenter, Traduction.NomWebSiteCenter);
            if (!retourSite.TryGetRetour(out var isSiteExiste))
            {
                return retourSite.ToRetourAvecErreur();
            }

            if (!isSiteExiste)
            {
                return RetourAvecErreur.OperationReussie;
            }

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

                RetourAvecErreur<List<int>> retourPorts = IISHelper.GetPortsDisponibles(cheminCenter + c_RepertoireSitePort);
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
            if (!Directory.Exists(cheminCenter + c_RepertoireClient) || !Directory.Exists(cheminCenter + c_RepertoireAdmin))
            {
                return RetourAvecErreur.OperationReussie;
            }

            RetourAvecErreur<bool> retourSite = CheckIfCenterIsRunning(cheminCenter, Traduction.NomWebSiteCenter);
            if (!retourSite.TryGetRetour(out var isSiteExiste))
            {
                return retourSite.ToRetourAvecErreur();
            }

            if (!isSiteExiste)
            {
                return RetourAvecErreur.OperationReussie;
            }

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
            if (isSansInstallerCenterDansIIS)
            {
                return RetourAvecErreur.OperationReussie;
            }

            RetourAvecErreur<bool> retourSite = CheckIfCenterIsRunning(cheminCenter, Traduction.NomWebSiteCenter);
            if (!retourSite.TryGetRetour(out var isSiteExiste))
            {
                return retourSite.ToRetourAvecErreur();
            }

            if (isSiteExiste)
            {
                return RetourAvecErreur.OperationReussie;
            }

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

            retour = IISHelper.CreerSite(Traduction.NomWebSiteCenter, c_Protocole, port, cheminCenter + "\\wwwroot", Traduction.NomWebSiteCenter, string.Empty);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerApplication(Traduction.NomWebSiteCenter, "/hub", cheminCenter + "\\Hub", c_PoolHub);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            retour = IISHelper.CreerApplication(Traduction.NomWebSiteCenter, "/service", cheminCenter + "\\Service", c_PoolService);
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

    private static RetourAvecErreur<bool> CheckVsRuntimeRetour(Produit produit)
    {
        return IsRuntimeInstalle(c_RuntimeDesktop, produit);
    }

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

        RetourAvecErreur<bool> retourIIS = IISHelper.CheckIfIISIsInstalled();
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
        Version versionMinimale = new Version((string)produit.Version);

        string cheminProgrammes;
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

        foreach (string dossierVersion in DirectoryHelper.EnumererDossiers(cheminRuntime, true, null, false))
        {
            Version version = new Version(DirectoryHelper.GetNomDossier(dossierVersion));
            if (version.Major == versionMinimale.Major && version >= versionMinimale)
            {
                return RetourAvecErreurHelper.Create(true);
            }
        }

        return RetourAvecErreurHelper.Create(false);
    }

    private static RetourAvecErreur Install_VsRuntimeX64(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationSilencieuse, EnumProduit.VsRuntimeX64);
    }

    private static RetourAvecErreur Install_NetDesktop32(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationDesktop32, EnumProduit.NetDesktop32);
    }

    private static RetourAvecErreur Install_NetDesktop64(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(c_Msiexec, "/i \"" + cheminFichierAInstaller + "\" /qn", EnumProduit.NetDesktop64);
    }

    private static RetourAvecErreur Install_NetEntreprise32(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationSilencieuse, EnumProduit.NetEntreprise32);
    }

    /// <summary>
    /// Installer .Net Hosting
    /// </summary>
    /// <param name="cheminFichierAInstaller">Emplacement de l'installateur</param>
    /// <param name="majorMinorPatch">Version à valider</param>
    /// <returns>Retour avec erreur ou opération réussie</returns>
    private static RetourAvecErreur Install_NetRuntimeX64(string cheminFichierAInstaller, MyVersion majorMinorPatch)
    {
        RetourAvecErreur retour = ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationSilencieuse, EnumProduit.NetRuntimeX64);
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

    private static RetourAvecErreur Install_NetRuntimeX64Reparation(string cheminFichierAInstaller, MyVersion majorMinorPatch)
    {
        RetourAvecErreur retour = ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsReparationSilencieuse, EnumProduit.NetRuntimeX64);
        if (!retour.IsOperationReussie)
        {
            return new RetourAvecErreur(false,
                                        string.Format(Traduction.rs_ErreurInstall0, Traduction.rs_dotnetHostingBundleDetailled),
                                        string.Format(Traduction.rs_DetailErreurInstallDotNetBundle, new Version((string)majorMinorPatch).ToString(2))
                                       );
        }

        return retour;
    }

    private static RetourAvecErreur Install_NetEntreprise64(string cheminFichierAInstaller)
    {
        return ExecuterInstallateur(cheminFichierAInstaller, c_ArgumentsInstallationEntreprise64, EnumProduit.NetEntreprise64);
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
            using (Process? p = ProcessHelper.Start(cheminExecutable, arguments, false, false, false))
            {
                p?.WaitForExit();

                if (p == null || p.ExitCode != 0)
                {
                    return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurInstall0, EnumProduitHelper.GetLibelle(produit)), null);
                }

                return RetourAvecErreur.OperationReussie;
            }
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true);
        }
    }
    #endregion
}
