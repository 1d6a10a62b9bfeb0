/*
 * Entry point of the updater service. It starts the journal, sets the working directory, builds
 * persistence and the object factories, and builds a web host with a background worker. With no
 * arguments it runs the host as a service; otherwise it runs one of three hidden commands:
 * install, stop or unistall. Install replaces any existing service, saves the referent
 * configuration, updates the updater, downloads for the referent if needed, and then starts the
 * service. Most failures write to the journal and end the process with exit code -1; uninstall
 * restarts the service before exiting when a later step fails.
 */
using Grpc.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MyCache.Dossier;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW;
using MyGlobal.FW.Helper;
using MyInstaller.Engine;
using MyInstaller.Engine.Helper;
using MyPersistance.Dossier;
using MyPersistance.Interface;
using MyProductAccess.Facade;
using MySharedProduct.Interface;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdaterAPI.Interface;
using MyUpdaterAPI.RPC.Client;
using MyUpdaterManager.Interface;
using MyUpdaterService.Engine;
using MyUpdaterService.RPC.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Threading.Tasks;
using MyFile.Data;
using System.CommandLine;
using System.CommandLine.Invocation;
using static ServiceHelpers;

static partial class Program
{
    #region ***** Methodes privees *****
    /// <summary>
    /// The journal is started before anything else so that the catch at the end can log failures
    /// from any later step, including factory setup.
    /// </summary>
    static async Task Main(string[] args)
    {
        // Initialiser le journal
        Journal.Initialiser(Traduction.rs_UpdaterService, AppDataHelper.GetCheminAppDataMachineRacine(), Editeur.Version.ToString());
        // An exception anywhere in startup or command handling is logged here, and then Main
        // returns without an explicit exit code.
        try
        {
            // On repasse en dossier courant car le dossier de demarrage par défaut du service windows est C:\Windows\System32
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);

            // init fabrique de données
            Fabrique<IPersistance>.Initialiser(() => new Persistance());
            // This single persistence instance is shared by the client factory's delegate, the
            // engine, AccessProduit and the install handler.
            IPersistance persistance = Fabrique<IPersistance>.Fabriquer();

            IHostBuilder iHostBuilder = CreerHost(args);

            // The host is built even in command mode because its configuration supplies the update
            // API URL used by the factories below. It is only run when there are no arguments.
            IHost host = iHostBuilder.Build();

            var monConfiguration = host.Services.GetRequiredService<IConfiguration>();
            // Address of the update API, read from the host configuration (appsettings.json).
            string server = monConfiguration["UpdaterApi:Url"] ?? string.Empty;

            // initialisation des fabriques
            Fabrique<IUpdaterAPIClient>.Initialiser(() => new UpdaterAPIClient(server));
            // The client gets a delegate instead of fixed values, so it reads host and port from
            // the persisted referent configuration each time it calls the delegate, not once at
            // startup.
            Fabrique<IPartageProduitClient>.Initialiser(() => new UpdaterServiceClient(() => { ConfigReferent referent = persistance.GetConfigReferent().Retour; return (referent.Host, referent.Port, true); }));
            Fabrique<MyInstaller.Interface.IInstaller>.Initialiser(() => new Installer());
            Fabrique<MyCache.Interface.ICache>.Initialiser(() => new Cache());
            Fabrique<MyCache.Interface.IControleurCache>.Initialiser(() => new ControleurCache());
            Fabrique<IPrimoInstallHelper>.Initialiser(() => new PrimoInstallHelper());

            // Injection dans l'engin
            UpdaterServiceEngine.Initialiser(persistance);

            // If product access fails to start, the process ends with -1 before any host or
            // command runs, and nothing is written to the journal here.
            RetourAvecErreur ok = AccessProduit.Initialiser(persistance);
            if (!ok.IsOperationReussie)
            {
                Environment.Exit(-1);
            }

            // injection du resultas localisé
            InjecteurDependance.Initialiser((resultas) => Console.WriteLine(resultas), () => Traduction.rs_FinanceSetupExeName);

            // Any argument at all switches to command parsing, so an unknown argument goes to
            // System.CommandLine instead of starting the service.
            if (args.Length == 0)
            {
                // execution en mode service
                // Ok au lieux d'arreter le programe comme avec le StartAsync()
                host.Run();
            }
            else
            {
                var rootCommand = new RootCommand("MyUpdater Service");

                // INSTALL --------------------------------------------------------------------
                var installCommand = new Command("install", Traduction.rs_InstallService)
                {
                    IsHidden = true
                };

                // The empty default makes InstallService keep the host already stored in the
                // referent configuration.
                var optionServeur = new Option<string>(["--url", "--urls", "-u"],
                () => string.Empty, Traduction.rs_OptionServer);

                // When --mode is absent it defaults to Referent, which is the mode that makes
                // InstallerService download for the referent.
                var optionMode = new Option<EnumModeReferent?>("--mode", () => { return EnumModeReferent.Referent; }, Traduction.rs_OptionModeReferent);

                var optionDevLink = new Option<string>("--DevLink", () => string.Empty)
                {
                    IsHidden = true
                };
                var optionForcerInstaller = new Option<bool>("--forcerInstaller", Traduction.rs_ForcerInstallation);

                installCommand.AddOption(optionServeur);
                installCommand.AddOption(optionMode);
                installCommand.AddOption(optionDevLink);
                installCommand.AddOption(optionForcerInstaller);

                // SetHandler passes the options to the lambda parameters by position, so the
                // option list at the end must stay in the same order as the parameters. The port
                // is fixed at 9095.
                installCommand.SetHandler(async (serveur, modeReferent, devLink, forcerInstaller) =>
                {
                    await InstallerService(modeReferent, serveur, 9095, devLink, forcerInstaller, persistance);
                }, optionServeur, optionMode, optionDevLink, optionForcerInstaller);

                rootCommand.AddCommand(installCommand);

                // STOP -------------------------------------------------------
                var stopCommand = new Command("stop", Traduction.rs_stopService)
                {
                    IsHidden = true
                };

                // The stop command only stops the service. It deletes nothing.
                stopCommand.SetHandler(UnInstall);

                rootCommand.AddCommand(stopCommand);

                // UNISTALL ----------------------
                var unistallCommand = new Command("unistall", Traduction.rs_UninstallTelbeZa)
                {
                    IsHidden = true
                };

                // This flag becomes isForced in UnInstallTelbeZa, which then passes its negation
                // to both the product removal and the file removal.
                var optionDeleteFile = new Option<bool>("--deleteFiles", () => false);
                unistallCommand.AddOption(optionDeleteFile);

                unistallCommand.SetHandler(async (deleteFile) =>
                {
                    await UnInstallTelbeZa(deleteFile);

                }, optionDeleteFile);

                rootCommand.AddCommand(unistallCommand);

                // Handlers that fail call Environment.Exit(-1) themselves. Otherwise the
                // invocation result becomes the process exit code.
                int returnValue = await rootCommand.InvokeAsync(args);
                Environment.Exit(returnValue);
            }
        }
        catch (Exception exc)
        {
            Journal.EcrireException(exc);
        }
    }

    private static async Task InstallerService(EnumModeReferent? modeReferent, string? server, int port, string devLink, bool forcerInstaller, IPersistance persistance)
    {
        // An existing service is stopped and deleted first so that CreerService registers it
        // fresh. The results of these two calls are not checked.
        if (ServiceHelpers.IsServiceInstalled())
        {
            StopService();
            DeleteService();
        }

        // CreateDirectory does nothing if the Deltas folder already exists, so reinstalling is
        // harmless here.
        CreerDossierDeltas();

        RetourAvecErreur retourInstall = InstallService(modeReferent, server, port, devLink, forcerInstaller, persistance);

        // Tester l'installation du service
        if (!retourInstall.IsOperationReussie)
        {
            retourInstall.EcrireJournal();
            Environment.Exit(-1);
        }

        // The updater is updated only after the service is registered and the referent
        // configuration is saved.
        IRetourAvecErreur retourFuckCan = await UpdaterServiceEngine.UpdateUpdater(string.Empty, string.Empty);

        // Tester l'installation de base
        if (!retourFuckCan.IsOperationReussie)
        {
            retourFuckCan.EcrireJournal();
            Environment.Exit(-1);
        }

        // Si on est en mode referent telecharge le GEstionnaire de fichier
        if (modeReferent == EnumModeReferent.Referent)
        {
            RetourAvecErreur<ProduitInstalledListe> retourProduitInstalledListe = UpdaterServiceEngine.InterneGetProduitInstalled(EnumEdition.BusinessEvolution);

            if (!retourProduitInstalledListe.TryGetRetour(out ProduitInstalledListe? produitInstalledListe))
            {
                retourProduitInstalledListe.EcrireJournal();
                Environment.Exit(-1);
            }

            // When there is no old setup, the download starts from MyVersion.Empty. Otherwise it
            // starts from the last version reported for BusinessEvolutionTelbeZa.
            MyVersion fileMainagerActuel = MyVersion.Empty;

            // A t'il une version de GestionnaireFichier?
            if (produitInstalledListe.HasOldSetup)
            {
                RetourAvecErreur<LastVersion> retourValiderLastVersion = UpdaterServiceEngine.GetLastVersion(EnumProduit.BusinessEvolutionTelbeZa, EnumEdition.BusinessEvolution, false);

                if (!retourValiderLastVersion.TryGetRetour(out LastVersion lastVersion))
                {
                    retourValiderLastVersion.EcrireJournal();
                    Environment.Exit(-1);
                }

                fileMainagerActuel = new MyVersion(lastVersion.Version);
            }

            RetourAvecErreur retourTelechargement = await UpdaterServiceEngine.TelechargerPourReferent(fileMainagerActuel, string.Empty);

            // Tester le telechargment de GestionnaireFichier
            if (!retourTelechargement.IsOperationReussie)
            {
                retourTelechargement.EcrireJournal();
                Environment.Exit(-1);
            }
        }

        // The service is started only after every earlier step has succeeded, because each failure
        // exits before reaching this line.
        StartService(true);
    }

    private static async Task UnInstallTelbeZa(bool isForced)
    {
        // If the stop fails, the process exits without restarting, since nothing has been removed
        // yet.
        RetourAvecErreur retourStop = StopService();

        if (!retourStop.IsOperationReussie)
        {
            Environment.Exit(-1);
        }

        // Example: with --deleteFiles true, isForced is true and filterEnabled is false, so every
        // installed product is removed. Without the flag, only UpdaterService and UpdaterManager
        // are removed.
        IRetourAvecErreur retourStopService = await StopUpdaterServices(!isForced);

        if (!retourStopService.IsOperationReussie)
        {
            // After a later step fails, the service is restarted before exit so it is left running
            // rather than stopped.
            StartService(true);
            Environment.Exit(-1);
        }

        // The negation is passed as isSupprimerDossierUpdater. Without --deleteFiles it is true;
        // with --deleteFiles true it is false.
        IRetourAvecErreur retourFichiers = DeleteFiles(!isForced);

        if (!retourFichiers.IsOperationReussie)
        {
            StartService(true);
            Environment.Exit(-1);
        }

        IRetourAvecErreur retourDelete = DeleteService();

        if (!retourDelete.IsOperationReussie)
        {
            StartService(true);
            Environment.Exit(-1);
        }
    }

    /// <summary>
    /// Exceptions from listing or removing products are logged and turned into a failed result, so
    /// the caller can restart the service instead of crashing.
    /// </summary>
    private static async Task<IRetourAvecErreur> StopUpdaterServices(bool filterEnabled)
    {
        try
        {
            ProduitInstalledListe produitInstalledListe = UpdaterServiceEngine.GetProduitInstalledListe();
            List<ProduitInstalled> produits = produitInstalledListe.Produits;

            if (filterEnabled)
            {
                // The filter keeps only the updater's own products and leaves any other installed
                // product in place.
                produits = produits.Where(w => w.EnumProduit is EnumProduit.UpdaterService or EnumProduit.UpdaterManager).ToList();
            }

            IRetourAvecErreur retourStopService = await UpdaterServiceEngine.Remove(produits);
            return retourStopService;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true, null);
        }
    }

    /// <summary>
    /// The default builder takes in the command-line arguments and the appsettings configuration.
    /// The web host uses Startup, and UpdateWorker runs beside it as a hosted service.
    /// </summary>
    private static IHostBuilder CreerHost(string[] args) => Host.CreateDefaultBuilder(args)
        .ConfigureWebHostDefaults(web => web.UseStartup<Startup>())
        .ConfigureServices(services => services.AddHostedService<UpdateWorker>());

    /// <summary>
    /// Saves the referent mode and the referent updater whose host --url gives (at the given port) before registering this program as the service.
    /// </summary>
    private static RetourAvecErreur InstallService(EnumModeReferent? modeReferent, string? server, int port, string devLink, bool forcerInstaller, IPersistance persistance)
    {
        RetourAvecErreur<ConfigReferent> retourConfig = persistance.GetConfigReferent();
        if (!retourConfig.TryGetRetour(out ConfigReferent? config))
        {
            return retourConfig.ToRetourAvecErreur();
        }

        // Example: install --url X gives host X, port 9095 and mode Referent. An empty or null
        // server keeps the stored host, a null mode keeps the stored mode, and the channel code is
        // always kept.
        retourConfig = UpdaterServiceEngine.UpdateConfigReferent(string.IsNullOrEmpty(server) ? config.Host : server, port, modeReferent ?? config.Mode, config.ChannelCode, true);
        // The Windows service is created only if the referent configuration was saved.
        return retourConfig.IsOperationReussie ? CreerService() : retourConfig.ToRetourAvecErreur();
    }

    private static void CreerDossierDeltas() => Directory.CreateDirectory(Path.Combine(AppDataHelper.GetCheminAppDataMachineRacine(), "Deltas"));

    /// <summary>
    /// Handler of the "stop" command: stops the service, exits -1 when it cannot.
    /// </summary>
    private static void UnInstall()
    {
        RetourAvecErreur retourStop = StopService();
        if (!retourStop.IsOperationReussie)
        {
            retourStop.EcrireJournal();
            Environment.Exit(-1);
        }
    }

    /// <summary>
    /// The second argument to RemoveInstall is always false from this program.
    /// </summary>
    private static IRetourAvecErreur DeleteFiles(bool isSupprimerDossierUpdater) => UpdaterServiceEngine.RemoveInstall(isSupprimerDossierUpdater, false);
    #endregion
}
