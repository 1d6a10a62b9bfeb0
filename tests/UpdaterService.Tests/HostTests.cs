/*
 * End-to-end tests of the built program. A Machine gives each run a temporary AppData folder and
 * loopback ports, and can start the UpdateApi program with the repository catalogue. It runs
 * MyUpdaterService.dll through dotnet with environment variables that set its data, edition root,
 * Kestrel endpoints and API URL, with stubs/Windows/programs first on PATH. HostTests share one
 * running host through the Hote fixture and call it with generated gRPC clients and HttpClient.
 * CommandLineTests build a Machine per test and check the exit codes and files under
 * Windows/services.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Grpc.Core;
using Grpc.Net.Client;
using MyGlobal.FW.Cryptage;
using MyTranslation.FW;
using TelbeZa.RPC;
using Xunit;
using Referent = UpdaterServiceInterface.V1;

namespace UpdaterService.Tests;

/// <summary>
/// One machine for the program as built (MyUpdaterService.dll beside the tests): its own data folder (MYUPDATER_APPDATA,
/// which also holds the Windows stand-ins' state), free ports on 127.0.0.1 and the update API stand-in (stubs/UpdateApi).
/// </summary>
public sealed class Machine : IDisposable
{
	/// <summary>
	/// CallerFilePath gives this source file's path at build time. GetFullPath of
	/// &lt;root&gt;/tests/UpdaterService.Tests/HostTests.cs/../../.. resolves to &lt;root&gt;.
	/// </summary>
	public static readonly string Depot = Path.GetFullPath(Path.Combine(Source(), "../../.."));

	public readonly string AppData = Directory.CreateTempSubdirectory("updater").FullName;

	/// <summary>
	/// PortGrpc and PortHttp get free ports at construction. PortApi is chosen in the constructor.
	/// </summary>
	public readonly int PortApi, PortGrpc = PortLibre(), PortHttp = PortLibre();

	private readonly List<Process> m_Processus = [];

	public Machine(bool isApiJoignable = true, int portGrpc = 0)
	{
		// A non-zero portGrpc replaces the chosen port, as the referent test does with 9095.
		if (portGrpc != 0) PortGrpc = portGrpc;
		// Like the fixture in EngineTests, the API port is kept only when the next port is free as
		// well.
		do PortApi = PortLibre(); while (!EstLibre(PortApi + 1));
		if (isApiJoignable)
		{
			// Takes the first UpdateApi.dll found under bin, whatever the configuration. Lancer
			// then waits until PortApi answers.
			string api = Directory.GetFiles(Path.Combine(Depot, "stubs/UpdateApi/bin"), "UpdateApi.dll", SearchOption.AllDirectories).First();
			Lancer(new("dotnet", [api, PortApi.ToString(), Path.Combine(Depot, "stubs/UpdateApi/catalogue")]) { WorkingDirectory = AppData }, PortApi);
		}
	}

	/// <summary>
	/// Each read creates a new GrpcChannel, so every client built from it has its own channel.
	/// </summary>
	public GrpcChannel Canal => GrpcChannel.ForAddress($"http://127.0.0.1:{PortGrpc}");

	public string Services => Path.Combine(AppData, "Windows/services");

	/// <summary>The program with these arguments; none = the host, started and awaited on its gRPC port.</summary>
	public Process Programme(params string[] arguments)
		=> Lancer(Info([Path.Combine(AppContext.BaseDirectory, "MyUpdaterService.dll"), .. arguments]), arguments.Length == 0 ? PortGrpc : 0);

	/// <summary>Runs a command of the program; its exit code as a signed byte (Environment.Exit(-1) gives -1).</summary>
	public int Commande(params string[] arguments)
	{
		Process processus = Programme(arguments);
		// Up to 180000 ms, 3 minutes. On timeout, the arguments become the failure message.
		Assert.True(processus.WaitForExit(180000), string.Join(' ', arguments));
		// On Unix the exit status is one byte, so -1 is read back as 255. Casting to sbyte turns
		// 255 into -1.
		return (sbyte)processus.ExitCode;
	}

	private static bool IsPortOuvert(int port)
	{
		using TcpClient client = new();
		// Connecting succeeds only when something is listening on the port.
		try { client.Connect(IPAddress.Loopback, port); return true; } catch (SocketException) { return false; }
	}

	public void Dispose()
	{
		// m_Processus holds only processes started by Lancer. The pid file written in the services
		// folder adds the process recorded there.
		string pid = Path.Combine(Services, "MyUpdaterService.pid");
		if (File.Exists(pid)) m_Processus.Add(Process.GetProcessById(int.Parse(File.ReadAllText(pid))));
		// HasExited can throw for a process taken by id, so any failure counts as exited.
		// Kill(true) ends each remaining process tree.
		foreach (Process processus in m_Processus.Where(p => { try { return !p.HasExited; } catch { return false; } })) processus.Kill(true);
		Directory.Delete(AppData, true);
	}

	private ProcessStartInfo Info(string[] arguments)
	{
		ProcessStartInfo info = new("dotnet", arguments) { WorkingDirectory = AppData };
		info.Environment["MYUPDATER_APPDATA"] = AppData;
		info.Environment["MYUPDATER_EDITION_ROOT"] = Path.Combine(AppData, "Edition");
		info.Environment["Kestrel__Endpoints__Grpc__Url"] = $"http://127.0.0.1:{PortGrpc}";
		info.Environment["Kestrel__Endpoints__Http__Url"] = $"http://127.0.0.1:{PortHttp}";
		info.Environment["UpdaterApi__Url"] = $"http://127.0.0.1:{PortApi}";
		// ':' is the Unix PATH separator. The programs in stubs/Windows/programs are found before
		// any other program of the same name.
		info.Environment["PATH"] = Path.Combine(Depot, "stubs/Windows/programs") + ":" + Environment.GetEnvironmentVariable("PATH");
		return info;
	}

	private Process Lancer(ProcessStartInfo info, int port)
	{
		// Both streams are redirected and read asynchronously so the child's output is drained and
		// a full pipe cannot stall it.
		info.RedirectStandardOutput = info.RedirectStandardError = true;
		Process processus = Process.Start(info);
		processus.BeginOutputReadLine();
		processus.BeginErrorReadLine();
		m_Processus.Add(processus);
		// Port 0 means a command: no wait.
		if (port != 0) AttendrePort(port, processus);
		return processus;
	}

	public void AttendrePort(int port, Process processus)
	{
		// Up to 300 tries, 100 ms apart. It stops early if the process has exited. With a null
		// process only the try count applies, since null?.HasExited != true is true.
		for (int essai = 0; !IsPortOuvert(port); essai++)
		{
			Assert.True(essai < 300 && processus?.HasExited != true, $"nothing listens on {port}");
			Thread.Sleep(100);
		}
	}

	private static int PortLibre()
	{
		// Port 0 gives a free port, released at once and returned.
		TcpListener ecoute = new(IPAddress.Loopback, 0);
		ecoute.Start();
		int port = ((IPEndPoint)ecoute.LocalEndpoint).Port;
		ecoute.Stop();
		return port;
	}

	private static bool EstLibre(int port)
	{
		try { TcpListener ecoute = new(IPAddress.Loopback, port); ecoute.Start(); ecoute.Stop(); return true; } catch (SocketException) { return false; }
	}

	/// <summary>
	/// The default is replaced by the compiler with the caller's file path.
	/// </summary>
	private static string Source([System.Runtime.CompilerServices.CallerFilePath] string chemin = "") => chemin;
}

/// <summary>The host (no arguments) of one machine, reached by real gRPC and HTTP clients.</summary>
public sealed class HostTests : IClassFixture<HostTests.Hote>
{
	public sealed class Hote : IDisposable
	{
		public readonly Machine Machine = new();

		/// <summary>Starts the host and waits for the end of the worker's first run (the updater installed, or an error in the journal).</summary>
		public Hote()
		{
			Machine.Programme();
			UpdaterManagerService.UpdaterManagerServiceClient manager = new(Machine.Canal);
			// Up to 100 tries, 200 ms apart. It ends once LogError.txt appears or the MyManager
			// path query comes back without Erreur.
			for (int essai = 0; essai < 100 && !File.Exists(Path.Combine(Machine.AppData, "LogError.txt")) && manager.GetPathExecutableProduct(new PathExecutableProductRequest { Produit = "MyManager" }).Erreur != null; essai++) Thread.Sleep(200);
		}

		public void Dispose() => Machine.Dispose();
	}

	private readonly Machine m_Machine;
	private readonly UpdaterManagerService.UpdaterManagerServiceClient m_Manager;
	private readonly Referent.UpdateService.UpdateServiceClient m_Referent;

	public HostTests(Hote hote)
	{
		m_Machine = hote.Machine;
		m_Manager = new(m_Machine.Canal);
		m_Referent = new(m_Machine.Canal);
	}

	[Fact]
	public async Task H1_H2_LesGetRepondentEnHttp1EtSurLePortGrpc()
	{
		using HttpClient http = new() { BaseAddress = new($"http://127.0.0.1:{m_Machine.PortHttp}") };
		using HttpClient h2c = new() { DefaultRequestVersion = HttpVersion.Version20, DefaultVersionPolicy = HttpVersionPolicy.RequestVersionExact };
		// The same GET must answer over HTTP/2 without TLS on the gRPC port, with exact version
		// policy, and over HTTP/1.1 on the HTTP port.
		Assert.Equal("MesUpdates 2.8.41.8843", await h2c.GetStringAsync($"http://127.0.0.1:{m_Machine.PortGrpc}/detectinstalled"));
		Assert.Equal("MesUpdates 2.8.41.8843", await http.GetStringAsync("/detectinstalled"));
		// The body is a JSON string, so the quotes are part of the expected text.
		Assert.Equal("\"False\"", await http.GetStringAsync("/detectimmaterialinstalled"));
	}

	[Fact]
	public async Task M1_M3_M4_M5_M7_AjoutSuiviMiseAJourRetrait()
	{
		using AsyncServerStreamingCall<CallbackResponse> abonnement = m_Manager.Abonner(new Empty());
		await Task.Delay(500);
		RetourInstallationResponse ajout = await m_Manager.AddAsync(new AddRequest { Products = { "BE_Data" }, Edition = "BusinessEvolution", Platform = EnumPlatformProto.X64, NoInstallIIS = true, InstallLocation = Path.Combine(m_Machine.AppData, "Produits") });
		// Success is the ActionPostInstall case of the oneof. Otherwise the error message is
		// shown.
		Assert.True(ajout.RetourCase == RetourInstallationResponse.RetourOneofCase.ActionPostInstall, ajout.Erreur?.MessageErreur);
		Assert.True(await abonnement.ResponseStream.MoveNext());
		Assert.NotNull(abonnement.ResponseStream.Current.ProgressionInstallation);

		string exe = (await m_Manager.GetPathExecutableProductAsync(new PathExecutableProductRequest { Produit = "BE_Data" })).PathExecutable;
		Assert.True(File.Exists(exe), exe);

		RetourInstallationResponse miseAJour = await m_Manager.UpdateAsync(new UpdateRequest { Edition = "BusinessEvolution" });
		Assert.True(miseAJour.RetourCase == RetourInstallationResponse.RetourOneofCase.ActionPostInstall, miseAJour.Erreur?.MessageErreur);

		// Removing the product deletes its executable, and a later path query returns an error.
		RetourAvecErreurProto retrait = await m_Manager.RemoveAsync(new RemoveRequest { Products = { "BE_Data" } });
		Assert.True(retrait.IsOperationReussie, retrait.MessageErreur);
		Assert.False(File.Exists(exe));
		Assert.NotNull((await m_Manager.GetPathExecutableProductAsync(new PathExecutableProductRequest { Produit = "BE_Data" })).Erreur);
		// RemoveInstall is called last and must report success.
		Assert.True((await m_Manager.RemoveInstallAsync(new Empty())).IsOperationReussie);
	}

	[Fact]
	public async Task M3_AjoutDuServeurSansInstallerSonPrerequisPresent()
	{
		// BE_Server's prerequisite (the hosting bundle 10) is present on this machine: it is neither downloaded nor installed.
		RetourInstallationResponse ajout = await m_Manager.AddAsync(new AddRequest
		{
			Products = { "BE_Server", "BE_Messenger" }, Edition = "BusinessEvolution", Platform = EnumPlatformProto.X64, ServerPlatform = EnumPlatformProto.X64, NoInstallIIS = true,
			ServerSessionLogin = "admin", ServerSessionPassword = MyDES.Crypter("s", "admin"), ServerPassword = MyDES.Crypter("p", Traduction.rs_Administrateur), InstallLocation = Path.Combine(m_Machine.AppData, "Produits")
		});
		Assert.True(ajout.RetourCase == RetourInstallationResponse.RetourOneofCase.ActionPostInstall, ajout.Erreur?.MessageErreur);
		Assert.True(File.Exists((await m_Manager.GetPathExecutableProductAsync(new PathExecutableProductRequest { Produit = "BE_Server" })).PathExecutable));
		// No bundle package appears in the updater's download folder.
		Assert.False(File.Exists(Path.Combine(m_Machine.AppData, "Updater/ProduitsTelecharged/DotNetBundle_x64_10.0.0.0.zip")));
	}

	[Fact]
	public async Task M3_AjoutDuCenterSansIis_LeMessageDeRedemarrageTaitLesMotsDePasse()
	{
		// IIS missing: the run stops for a restart and leaves a start-up command that describes the request. Its own
		// machine, as the run installs IIS.
		using Hote hote = new();
		RetourInstallationResponse ajout = await new UpdaterManagerService.UpdaterManagerServiceClient(hote.Machine.Canal).AddAsync(new AddRequest { Products = { "BE_Center" }, Edition = "BusinessEvolution", Platform = EnumPlatformProto.X64, ServerSessionPassword = "secretService", ServerPassword = "secretGestion", InstallLocation = Path.Combine(hote.Machine.AppData, "Produits") });
		Assert.True(ajout.ActionPostInstall == EnumRetourInstallationProto.NeedRestart, ajout.Erreur?.MessageErreur);
		// registry.txt lines are tab-separated. The last line with more than three fields whose
		// second field is MyUpdaterActionStartUp holds, in its fourth field and in quotes, the
		// path of the command file read below.
		string commande = File.ReadLines(Path.Combine(hote.Machine.AppData, "Windows/registry.txt")).Select(l => l.Split('\t')).Last(l => l.Length > 3 && l[1] == "MyUpdaterActionStartUp")[3].Trim('"');
		string message = File.ReadAllText(commande);
		File.Delete(commande);
		Assert.Contains("- Mot de passe service : ", message);
		Assert.Contains("- Mot de passe gestionnaire : ", message);
		// Neither "secretService" nor "secretGestion" may appear in the command text.
		Assert.DoesNotContain("secret", message);
	}

	[Fact]
	public async Task M2_ListeInstallee()
	{
		ProduitsInstalledResponse liste = await m_Manager.GetProduitsInstalledAsync(new Empty());
		Assert.False(string.IsNullOrEmpty(liste.Valeur?.Message), liste.Erreur?.MessageErreur);
	}

	[Fact]
	public async Task M6_VersionEtMiseAJourDeLUpdater()
	{
		// The version reported by the service must equal the assembly version of Startup.
		Assert.Equal(typeof(Startup).Assembly.GetName().Version.ToString(), (await m_Manager.GetUpdaterServiceVersionAsync(new Empty())).Version);
		RetourBoolProto aMettreAJour = await m_Manager.IsUpdaterToUpdateAsync(new Empty());
		Assert.True(aMettreAJour.RetourCase == RetourBoolProto.RetourOneofCase.Valeur, aMettreAJour.Erreur?.MessageErreur);
		Assert.NotNull(await m_Manager.CheckUpdaterAsync(new CheckUpdaterRequest()));
	}

	[Fact]
	public async Task M8_U4_ConfigurationReferent()
	{
		ConfigReferentProto config = (await m_Manager.GetConfigReferentAsync(new Empty())).ConfigReferent;
		// Points the referent configuration at this host's own gRPC port, in Referent mode.
		UpdateConfigReferentResponse nouvelle = await m_Manager.UpdateConfigReferentAsync(new UpdateConfigReferentRequest { ConfigReferent = new ConfigReferentProto { Host = "127.0.0.1", Port = m_Machine.PortGrpc, Mode = EnumModeReferentProto.Referent } });
		Assert.True(nouvelle.ConfigReferentUpdated?.Mode == EnumModeReferentProto.Referent, nouvelle.Erreur?.MessageErreur);
		Assert.Equal(EnumModeReferentProto.Referent, (await m_Manager.GetConfigReferentAsync(new Empty())).ConfigReferent.Mode);

		// U4: another updater is accepted, this one (same identifier) is refused.
		Assert.True((await m_Referent.VerifierReferentAsync(new Referent.VerifierReferentRequest { IdentifiantService = "autre", Hote = "poste2" })).IsOperationReussie);
		// The host asks itself to check the referent at its own address, and the message names
		// that host.
		RetourAvecErreurProto soiMeme = await m_Manager.VerifierReferentAsync(new VerifierReferentRequest { Hote = "127.0.0.1", Port = m_Machine.PortGrpc });
		Assert.False(soiMeme.IsOperationReussie);
		Assert.Contains("127.0.0.1", soiMeme.MessageErreur);

		RetourAvecErreurProto telechargement = await m_Manager.TelechargerProduitsAsync(new TelechargerProduitsRequest());
		Assert.True(telechargement.IsOperationReussie, telechargement.MessageErreur);
		// Restores the configuration read at the start, since the other tests share this host.
		await m_Manager.UpdateConfigReferentAsync(new UpdateConfigReferentRequest { ConfigReferent = config });
	}

	[Fact]
	public async Task M9_CatalogueDeLApi()
	{
		GetLastVersionResponse version = await m_Manager.GetLastVersionAsync(new GetLastVersionRequest { Produit = "BE_Data", Edition = "BusinessEvolution" });
		Assert.True(version.LastVersion?.Version == "5.0.0.0", version.Erreur?.MessageErreur);
		GetCodeVersionResponse code = await m_Manager.GetCodeVersionAsync(new GetCodeVersionRequest { Code = "DEV21", Products = { new ProductProto { Name = "MyService", Platform = EnumPlatformProto.X86 } } });
		Assert.True(code.Items?.Products.Single().Version == "2.1.0.0", code.Erreur?.MessageErreur);
		Assert.True((await m_Manager.IsChannelExisteAsync(new IsChannelExisteRequest { ChannelCode = "BETA" })).Valeur);
		Assert.False((await m_Manager.IsChannelExisteAsync(new IsChannelExisteRequest { ChannelCode = "AUCUN" })).Valeur);
		// The channels come back in catalogue order, PROD then BETA.
		Assert.Equal(["PROD", "BETA"], (await m_Manager.AllChannelsAsync(new Empty())).Items.Items.Select(c => c.Code));
	}

	[Fact]
	public async Task M10_M11_M12_SiteCenterPlateformeEtAdmin()
	{
		// Without IIS (its stand-in empty): no site, the default port 8080, offered among the free ones.
		Assert.False((await m_Manager.HasSiteCenterAsync(new HasSiteCenterRequest { CheminCenter = m_Machine.AppData })).Result.HasSiteCenter);
		// With no site found, the port falls back to 8080, which is also listed among the free
		// ports.
		Assert.Equal("8080", (await m_Manager.GetPortCenterAsync(new GetPortCenterRequest { CheminCenter = m_Machine.AppData })).Port);
		Assert.Contains("8080", (await m_Manager.GetPortsCenterDisponibleAsync(new GetPortsCenterDisponibleRequest { CheminCenter = m_Machine.AppData })).Ports.Port);
		Assert.Equal(EnumPlatformProto.X64, (await m_Manager.GetPlateformAddinsAsync(new Empty())).Platform);
		// With no admin URL available, the reply takes its Erreur case.
		Assert.Equal(RetourStringProto.RetourOneofCase.Erreur, (await m_Manager.GetURLServiceDiscoveryAdminAsync(new Empty())).RetourCase);
	}

	[Fact]
	public async Task U1_U2_U3_PingCatalogueEtFichier()
	{
		ConfigReferentProto config = (await m_Manager.GetConfigReferentAsync(new Empty())).ConfigReferent;
		Assert.Equal("Le service de mise à jour est prêt", (await m_Referent.PingAsync(new Referent.Empty())).Message);

		Referent.LastVersionReply versions = await m_Referent.LastVersionAsync(new Referent.LastVersionRequest { Edition = 1, Products = { new Referent.ProductPlatform { Product = 130, Platform = 2 } }, IsLastPublished = true });
		Assert.True(versions.Items?.Products.Single().Version == "5.0.0.0", versions.Erreur?.MessageErreur);
		Referent.LastVersionProducts produits = new() { Products = { new Referent.LastVersionProduct { Product = 130, Platform = 2, Version = "5.0.0.0" } } };
		Referent.ProductInformation information = (await m_Referent.ProductsInformationsAsync(new Referent.ProductsInformationsRequest { Edition = 1, Products = produits })).Items.Items.Single();
		Assert.Equal("BE_Data_x64_5.0.0.0.zip", information.CompleteName);
		Referent.ProductsInformationsReply parCode = await m_Referent.ProductsInformationsByCodeAsync(new Referent.ProductsInformationsByCodeRequest { Code = "DEV21", Products = new() { Products = { new Referent.LastVersionProduct { Product = 1, Platform = 1 } } } });
		Assert.True(parCode.Items?.Items.Single().CompleteName == "MyService_x86_2.1.0.0.zip", parCode.Erreur?.MessageErreur);

		// U3 serves, in Referent mode, the packages this referent downloaded.
		await m_Manager.UpdateConfigReferentAsync(new UpdateConfigReferentRequest { ConfigReferent = new ConfigReferentProto { Host = "", Port = 9095, Mode = EnumModeReferentProto.Referent } });
		Assert.True((await m_Manager.TelechargerProduitsAsync(new TelechargerProduitsRequest())).IsOperationReussie);
		// As the referent client asks (product and file name only): each platform's own file, one after the other; an unknown file is an error.
		foreach (string nom in new[] { "BE_Data_x86_5.0.0.0.zip", information.CompleteName })
		{
			using AsyncServerStreamingCall<Referent.GetFilesReply> fichier = m_Referent.GetFile(new Referent.GetFilesRequest { Product = 130, CompleteName = nom });
			List<Referent.GetFilesReply> morceaux = await fichier.ResponseStream.ReadAllAsync().ToListAsync();
			Assert.True(morceaux.All(m => m.FileWithMetadata != null), morceaux.FirstOrDefault()?.Erreur?.MessageErreur);
			Assert.Equal(File.ReadAllBytes(Path.Combine(Machine.Depot, "stubs/UpdateApi/catalogue", nom)), morceaux.SelectMany(m => m.FileWithMetadata.File).ToArray());
		}
		using AsyncServerStreamingCall<Referent.GetFilesReply> inconnu = m_Referent.GetFile(new Referent.GetFilesRequest { Product = 130, CompleteName = "nope.zip" });
		// An unknown name yields a single reply carrying Erreur.
		Assert.NotNull((await inconnu.ResponseStream.ReadAllAsync().SingleAsync()).Erreur);
		// Restores the configuration read at the start of the test.
		await m_Manager.UpdateConfigReferentAsync(new UpdateConfigReferentRequest { ConfigReferent = config });
	}

	[Fact]
	public async Task W1_LeWorkerMetAJourLUpdaterAuDemarrage()
	{
		// The worker's first run installed the manager, so its path ends with
		// MyUpdaterManager.exe.
		Assert.EndsWith("MyUpdaterManager.exe", (await m_Manager.GetPathExecutableProductAsync(new PathExecutableProductRequest { Produit = "MyManager" })).PathExecutable);
	}
}

/// <summary>install, stop and unistall, each on its own machine, with the service control stand-in.</summary>
public sealed class CommandLineTests
{
	[Fact]
	public void C1_C2_C3_InstallerArreterDesinstaller()
	{
		using Machine machine = new();
		// install must return 0 and leave the host listening.
		Assert.Equal(0, machine.Commande("install"));
		machine.AttendrePort(machine.PortGrpc, null);

		Assert.Equal(0, machine.Commande("stop"));
		// stop must remove the pid file.
		Assert.False(File.Exists(Path.Combine(machine.Services, "MyUpdaterService.pid")));

		Assert.Equal(0, machine.Commande("unistall"));
		// unistall must remove the path file.
		Assert.False(File.Exists(Path.Combine(machine.Services, "MyUpdaterService.path")));
	}

	[Fact]
	public async Task C3_SansDeleteFilesGardeLesProduits()
	{
		// Without --deleteFiles only the updater's own products are removed.
		using Machine machine = new();
		Assert.Equal(0, machine.Commande("install", "--mode", "UnManaged"));
		machine.AttendrePort(machine.PortGrpc, null);
		UpdaterManagerService.UpdaterManagerServiceClient gestion = new(machine.Canal);
		AddRequest demande = new() { Products = { "BE_Data" }, Edition = "BusinessEvolution", Platform = EnumPlatformProto.X64, NoInstallIIS = true, InstallLocation = Path.Combine(machine.AppData, "Produits") };
		RetourInstallationResponse ajout;
		// The worker's first run (the updater's update) ends first.
		for (int essai = 0; (ajout = await gestion.AddAsync(demande)).Erreur?.MessageErreur.StartsWith(Traduction.rs_UneInstallationEstDejaEnCours) == true && essai < 100; essai++) await Task.Delay(200);
		Assert.True(ajout.RetourCase == RetourInstallationResponse.RetourOneofCase.ActionPostInstall, ajout.Erreur?.MessageErreur);
		string exe = (await gestion.GetPathExecutableProductAsync(new PathExecutableProductRequest { Produit = "BE_Data" })).PathExecutable;

		Assert.Equal(0, machine.Commande("unistall"));
		// After unistall without --deleteFiles, the product's executable is still there.
		Assert.True(File.Exists(exe), exe);
	}

	[Fact]
	public async Task C1_InstallManagedSuitLeReferentQueNommeUrl()
	{
		// The referent on the port install fixes, in mode Referent with the packages downloaded.
		using Machine referent = new(portGrpc: 9095);
		referent.Programme();
		UpdaterManagerService.UpdaterManagerServiceClient gestionReferent = new(referent.Canal);
		// The worker's first run (the updater's update) ends first: in mode Referent it would download the same packages.
		for (int essai = 0; (await gestionReferent.GetPathExecutableProductAsync(new PathExecutableProductRequest { Produit = "MyManager" })).PathExecutable == string.Empty && essai < 100; essai++) await Task.Delay(200);
		await gestionReferent.UpdateConfigReferentAsync(new UpdateConfigReferentRequest { ConfigReferent = new ConfigReferentProto { Host = "", Port = 9095, Mode = EnumModeReferentProto.Referent } });
		RetourAvecErreurProto telechargement = await gestionReferent.TelechargerProduitsAsync(new TelechargerProduitsRequest { Version = "5.0.0.0" });
		Assert.True(telechargement.IsOperationReussie, telechargement.MessageErreur);

		// The client has no update API: what it installs comes from the referent.
		using Machine client = new(isApiJoignable: false);
		// The only address given is the host. The configuration read just after shows port 9095
		// and mode Managed.
		Assert.Equal(0, client.Commande("install", "--mode", "Managed", "--url", "127.0.0.1"));
		client.AttendrePort(client.PortGrpc, null);
		UpdaterManagerService.UpdaterManagerServiceClient gestion = new(client.Canal);
		ConfigReferentProto config = (await gestion.GetConfigReferentAsync(new Empty())).ConfigReferent;
		Assert.Equal(("127.0.0.1", 9095, EnumModeReferentProto.Managed), (config.Host, config.Port, config.Mode));
		RetourInstallationResponse ajout = await gestion.AddAsync(new AddRequest { Products = { "BE_Data" }, Edition = "BusinessEvolution", Platform = EnumPlatformProto.X86, NoInstallIIS = true, InstallLocation = Path.Combine(client.AppData, "Produits") });
		Assert.True(ajout.RetourCase == RetourInstallationResponse.RetourOneofCase.ActionPostInstall, ajout.Erreur?.MessageErreur);
		Assert.Equal("BE_Data x86 5.0.0.0", File.ReadAllText((await gestion.GetPathExecutableProductAsync(new PathExecutableProductRequest { Produit = "BE_Data" })).PathExecutable).Trim());
	}

	[Fact]
	public async Task C1_ModeManagedSansHote()
	{
		// What needs the referent fails as an error; the program still starts and answers.
		using Machine machine = new(isApiJoignable: false);
		// Managed without --url makes install return -1. The host is then started directly and
		// must still answer, returning an error for what needs the referent.
		Assert.Equal(-1, machine.Commande("install", "--mode", "Managed"));
		machine.Programme();
		UpdaterManagerService.UpdaterManagerServiceClient gestion = new(machine.Canal);
		Assert.NotNull((await gestion.GetLastVersionAsync(new GetLastVersionRequest { Produit = "BE_Data", Edition = "BusinessEvolution" })).Erreur);
		Assert.Equal(0, machine.Commande("stop"));
	}

	[Fact]
	public void C1_C2_C3_Erreurs()
	{
		using Machine machine = new(isApiJoignable: false);
		// With no API, install returns -1, yet the path file shows the service registered and the
		// missing pid file shows it not started.
		Assert.Equal(-1, machine.Commande("install"));
		Assert.True(File.Exists(Path.Combine(machine.Services, "MyUpdaterService.path")), "registered");
		Assert.False(File.Exists(Path.Combine(machine.Services, "MyUpdaterService.pid")), "not started");

		// Another program's file in the edition folder: removing the folder fails after the stop, so the service is started again.
		File.WriteAllText(Directory.CreateDirectory(Path.Combine(machine.AppData, "Edition")).FullName + "/autre.txt", "");
		// unistall returns -1, and the host listens again afterwards.
		Assert.Equal(-1, machine.Commande("unistall"));
		machine.AttendrePort(machine.PortGrpc, null);

		using Machine sansService = new(isApiJoignable: false);
		// On a machine where nothing was installed, stop and unistall both return -1.
		Assert.Equal(-1, sansService.Commande("stop"));
		Assert.Equal(-1, sansService.Commande("unistall"));
	}
}
