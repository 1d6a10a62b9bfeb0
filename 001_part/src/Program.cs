/*
 * Entry point of the updater service process: it starts the journal, sets the working directory
 * and registers factories for persistence, gRPC clients, installer and cache. It then builds the
 * host and either runs it as the service when no arguments are given, or parses hidden install,
 * stop and uninstall commands. Install replaces any existing service registration, deploys the
 * server, updates the updater and, in Referent mode, prefetches packages before starting the
 * service. Uninstall stops the server, removes products, purges data and unregisters the service,
 * restarting the service when a later step fails.
 */
using Grpc.AspNetCore.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.EventLog;
using MyCache.Interface;
using MyException.FW;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW;
using MyGlobal.FW.Helper;
using MyInstaller.Engine.Expendeur;
using MyInstaller.Engine.Helper;
using MyInstaller.Interface;
using MyPersistance.Dossier;
using MyPersistance.Interface;
using MyProductAccess.Facade;
using MySharedProduct.Interface;
using MyUpdater.BI;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdaterAPI.Interface;
using MyUpdaterService.Engine;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.IO;
using MyVersion = TelbeZa.Package.MyVersion;

internal static partial class Bootstrap
{
	static async Task Main(string[] Arguments)
	{
		// The journal is set up before the try block so the catch at the end can log anything
		// thrown during startup.
		Journal.Initialiser(MyTranslation.FW.Traduction.rs_UpdaterService, AppDataHelper.GetCheminAppDataMachineRacine(), Editeur.Version.ToString());

		try
		{
			// Relative paths used later resolve against the executable's folder, whatever
			// directory the process was launched from.
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Environment.ProcessPath));

			Fabrique<IPersistance>.Initialiser(() => new Persistance());

			// One persistence instance is shared by UpdaterServiceEngine, AccessProduit and the
			// install handler.
			IPersistance Persistence = Fabrique<IPersistance>.Fabriquer();

			IHostBuilder hostBuilder = CreateHostBuilder(Arguments);
			IHost? host = hostBuilder.Build();

			// The configuration value under this key is used as the server address for both gRPC
			// clients; a missing key yields an empty string.
			string ServerAddress = host.Services.GetRequiredService<IConfiguration>()[MyConstante.Query_Token] ?? string.Empty;

			Fabrique<IUpdaterAPIClient>.Initialiser(() => new UpdaterAPIClient(FabriqueClientGrpcChannelAvecTokenSecurise(MyConstante.HttpUpdaterAPI, ServerAddress)));
			Fabrique<IPartageProduitClient>.Initialiser(() => new PartageProduitClient(FabriqueClientGrpcChannelAvecTokenSecurise(MyConstante.HttpPartageProduit, ServerAddress)));

			Fabrique<IInstaller>.Initialiser(() => new Installer());
			Fabrique<ICache>.Initialiser(() => new Cache());
			Fabrique<IControleurCache>.Initialiser(() => new ControleurCache());
			Fabrique<IPrimoInstallHelper>.Initialiser(() => new PrimoInstallHelper());

			UpdaterServiceEngine.Initialiser(Persistence);

			// AccessProduit depends on the factories registered above; if it fails, the process
			// exits with -1 before any command runs.
			RetourAvecErreur ret = AccessProduit.Initialiser(Persistence);

			if (!ret.IsOperationReussie) 
			{
				Environment.Exit(-1);
			}

			InjecteurDependance.Initialiser(Journal.EcrireException, () => Application.startupPath);

			// With no arguments the process acts as the service itself; Run blocks until the host
			// shuts down.
			if (Arguments.Length == 0)
			{
				host.Run();
				
				return;
			}

			var ServerOption = new Option<string>(new[] { "--server", "-s", "/s" }, () =>
			{
				return string.Empty;

			}, MyTranslation.FW.Traduction.rs_OptionServer);

			// Null means no referent mode; only Referent triggers the package prefetch in
			// InstallerService.
			var ModeOption = new Option<EnumModeReferent?>(MyConstante.CliArg_ModeReferent, () =>
			{
				return null;				

			}, MyTranslation.FW.Traduction.rs_OptionModeReferent);

			// This string is passed on as the Location argument of InstallerService and is hidden
			// from help output.
			var PathOption = new Option<string>(MyConstante.CliArg_Port, () =>
			{
				return string.Empty;

			}) { IsHidden = true };

			var ForceOption = new Option<bool>(MyConstante.CliArg_Force, MyTranslation.FW.Traduction.rs_ForcerInstallation);

			var install = new Command(MyConstante.CliArg_Install, MyTranslation.FW.Traduction.rs_InstallService) { IsHidden = true };
			
			install.AddOption(ServerOption);
			install.AddOption(ModeOption);
			install.AddOption(PathOption);
			install.AddOption(ForceOption);
			
			install.SetHandler(async (context) =>
			   {
				   string wsServer = context.ParseResult.GetValueForOption(ServerOption);
				   EnumModeReferent? modeReferent = context.ParseResult.GetValueForOption(ModeOption);
				   string wsListen = context.ParseResult.GetValueForOption(PathOption);
				   bool isForce = context.ParseResult.GetValueForOption(ForceOption);

				   // The port is fixed at 9095 and cannot be set from the command line.
				   await InstallerService(modeReferent, wsServer, 9095, wsListen, isForce, Persistence);
			   });

			var root = new RootCommand(MyConstante.ServiceName);
			root.AddCommand(install);

			var stop = new Command(MyConstante.CliArg_Stop, MyTranslation.FW.Traduction.rs_stopService) { IsHidden = true };
			
			stop.SetHandler(OnStop);

			root.AddCommand(stop);

			var uninstall = new Command(MyConstante.CliArg_Uninstall, MyTranslation.FW.Traduction.rs_UninstallTelbeZa) { IsHidden = true };

			// This value reaches UninstallerService as KeepSettings and defaults to false when
			// omitted.
			var PurgeOption = new Option<bool>(MyConstante.CliArg_IsDeltaMAJ, () => false);
			uninstall.AddOption(PurgeOption);
			
			uninstall.SetHandler(async (context) =>
			   {
				   bool wsIsDeltaMAJ = context.ParseResult.GetValueForOption(PurgeOption);

				   await UninstallerService(wsIsDeltaMAJ);
			   });

			root.AddCommand(uninstall);

			// The handler's result code becomes the process exit code.
			int code = await root.InvokeAsync(Arguments);
									
			Environment.Exit(code);
		}
		catch (Exception ex)
		{
			// Exceptions are only logged, so Main then returns normally.
			Journal.EcrireException(ex);
		}
	}

	private static async Task InstallerService(EnumModeReferent? ModeReferent, string Server, int Port, string Location, bool Force, IPersistance Persistence)
	{
		// An existing service is stopped and unregistered first, so install also works as a
		// reinstall.
		if (ServiceHelper.IsServiceInstalled())
		{
			StopPrecedentServeur();
			UninstallService();
		}

		EnsureInstalledService();

		RetourAvecErreur ret = DeployerServeur(ModeReferent, Server, Port, Location, Force, Persistence);

		if (!ret.IsOperationReussie)
		{
			EcrireRetourNok(ret);
			Environment.Exit(-1);
		}

		IRetourAvecErreur retmaj = await UpdaterServiceEngine.UpdateUpdater(string.Empty, string.Empty);

		if (!retmaj.IsOperationReussie)
		{
			EcrireRetourNok(retmaj);
			Environment.Exit(-1);
		}

		// Only Referent mode prefetches packages.
		if (ModeReferent is EnumModeReferent.Referent)
		{
			RetourAvecErreur<ProduitInstalledListe> prod = UpdaterServiceEngine.InterneGetProduitInstalled(EnumEdition.LTSBS);

			if (prod.TryGetRetour(out ProduitInstalledListe retProduit) == false)
			{
				EcrireRetourNok(prod);
				Environment.Exit(-1);
			}

			// versionOld stays Empty unless an old setup is present, in which case it becomes the
			// latest LTSBS version of TelbeZa.
			MyVersion.MyVersion versionOld = MyVersion.MyVersion.Empty;

			if (retProduit.HasOldSetup)
			{
				RetourAvecErreur<MyVersion.MyVersion> versionRef = UpdaterServiceEngine.GetLastVersion(EnumProduit.TelbeZa, EnumEdition.LTSBS, false);

				if (!versionRef.TryGetRetour(out MyVersion.MyVersion version))
				{
					EcrireRetourNok(versionRef);
					Environment.Exit(-1);
				}

				versionOld = new MyVersion.MyVersion(version.Version);
			}

			RetourAvecErreur retfile = await UpdaterServiceEngine.TelechargerPourReferent(versionOld, string.Empty);

			if (!retfile.IsOperationReussie)
			{
				EcrireRetourNok(retfile);
				Environment.Exit(-1);
			}
		}

		// The service is started only after every step above has succeeded.
		RunService(true);
	}

	private static async Task UninstallerService(bool KeepSettings)
	{
		// Nothing is removed unless the running server could be stopped first.
		RetourAvecErreur ret = StopPrecedentServeur();

		if (!ret.IsOperationReussie)
		{
			Environment.Exit(-1);
		}

		// KeepSettings true keeps the updater service entry out of the removal list, and PurgeData
		// below receives the opposite flag.
		IRetourAvecErreur retRemove = await RemoveInstalled(KeepSettings);

		if (!retRemove.IsOperationReussie)
		{
			// On failure the service is restarted so the machine is not left without a running
			// updater.
			RunService(true);
			Environment.Exit(-1);
		}

		IRetourAvecErreur retPurge = PurgeData(!KeepSettings);

		if (!retPurge.IsOperationReussie)
		{
			RunService(true);
			Environment.Exit(-1);
		}

		// Unregistering comes last, after products and data are gone.
		IRetourAvecErreur retService = UninstallService();

		if (!retService.IsOperationReussie)
		{
			RunService(true);
			Environment.Exit(-1);
		}
	}

	/// <summary>
	/// Failures are logged and returned as a failed result instead of being thrown; for example,
	/// with three installed entries of which one is flagged IsMyUpdaterService, a true filter
	/// passes two to Remove.
	/// </summary>
	private static async Task<IRetourAvecErreur> RemoveInstalled(bool ApplyFilter)
	{
		try
		{
			ProduitInstalledListe prod = UpdaterServiceEngine.GetProduitInstalledListe();
			List<ProduitInstalled> search = prod.Produits;

			if (ApplyFilter)
			{
				search = [.. search.Where((w) => w.IsMyUpdaterService == false)];
			}

			Task<IRetourAvecErreur> task = UpdaterServiceEngine.Remove(search);
			IRetourAvecErreur ret = await task;

			return ret;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);

			return new RetourAvecErreur(ex, true);
		}
	}
}
