/*
 * Runs the real update engine against the UpdateApi program, started as a separate dotnet process.
 * ApiRemplacement is shared by the "Moteur" collection: it builds three zip packages and a
 * catalogue.txt, starts the server on a loopback port and waits until Ping succeeds, and its
 * Dispose kills the server and deletes the folder. Each EngineTests instance gets its own data
 * folder. Demarrer points two environment variables at that folder, registers the factories and
 * initialises UpdaterServiceEngine and AccessProduit with a new Persistance, so it must run before
 * any engine call.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using MyCache.Dossier;
using MyCache.Interface;
using MyGlobal.FW.Helper;
using MyInstaller.Engine;
using MyInstaller.Engine.Helper;
using MyInstaller.Interface;
using MyPersistance.Dossier;
using MyPersistance.Interface;
using MyProductAccess.Facade;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdaterAPI.Interface;
using MyUpdaterAPI.RPC.Client;
using MyUpdaterService.Engine;
using Xunit;

namespace UpdaterService.Tests;

/// <summary>
/// The tests change process-wide environment variables and static engine state, so running them in
/// parallel would mix their data folders.
/// </summary>
[CollectionDefinition("Moteur", DisableParallelization = true)]
public sealed class MoteurCollection : ICollectionFixture<ApiRemplacement>;

/// <summary>
/// Le remplaçant de l'API de mise à jour (stubs/UpdateApi, sa dll construite) sur un port libre de 127.0.0.1, avec un
/// catalogue de vrais paquets zip créé pour les tests.
/// </summary>
public sealed class ApiRemplacement : IDisposable
{
    /// <summary>
    /// Tests pass this same value in their requests, so that their requests match the package names
    /// the constructor writes.
    /// </summary>
    public static readonly EnumPlatform Platform = Environment.Is64BitOperatingSystem ? EnumPlatform.X64 : EnumPlatform.X86;
    public readonly string Racine = Directory.CreateTempSubdirectory("moteur").FullName;
    public readonly string Catalogue;
    public readonly string Url;
    private readonly Process _serveur;

    public ApiRemplacement()
    {
        Catalogue = Directory.CreateDirectory(Path.Combine(Racine, "catalogue")).FullName;
        var platform = Platform == EnumPlatform.X64 ? "x64" : "x86";
        // Every file line added below names channel PROD, so all three packages are published on
        // that channel only.
        var lignes = new List<string> { "channel;PROD;Production;0;true" };
        foreach (var (produit, version, dossier) in new[] { (EnumProduit.UpdaterService, "2.0.0.0", "MyUpdater"), (EnumProduit.UpdaterService, "2.1.0.0", "MyUpdater"), (EnumProduit.UpdaterManager, "3.0.0.0", "MyUpdaterServer") })
        {
            // The name joins product identifier, platform and version, for example
            // <identifier>_x64_2.1.0.0.zip.
            var fichier = $"{produit.ToIdentifiantProduit()}_{platform}_{version}.zip";
            using (var zip = ZipFile.Open(Path.Combine(Catalogue, fichier), ZipArchiveMode.Create))
            using (var ecrivain = new StreamWriter(zip.CreateEntry(dossier + "/" + dossier + ".exe").Open()))
            {
                // 2000 repeated lines give each package real size and content that differs by
                // product and version, so size and hash checks tell them apart.
                ecrivain.Write(string.Concat(Enumerable.Repeat(produit + " " + version + "\n", 2000)));
            }

            // The fields are edition label, product identifier, platform, version, channel, file
            // name, folder and executable, followed by two empty fields.
            lignes.Add($"fichier;{EnumEdition.Updater.GetLibelle()};{produit.ToIdentifiantProduit()};{platform};{version};PROD;{fichier};{dossier};{dossier}.exe;;");
        }

        File.WriteAllLines(Path.Combine(Catalogue, "catalogue.txt"), lignes);

        // A port is accepted only when the port right after it can also be bound on loopback. The
        // server itself is given only the first port.
        int port;
        do
        {
            var ecoute = new TcpListener(IPAddress.Loopback, 0);
            ecoute.Start();
            port = ((IPEndPoint)ecoute.LocalEndpoint).Port;
            ecoute.Stop();
        }
        while (!IsLibre(port + 1));

        Url = $"http://127.0.0.1:{port}";
        // Logging is lowered to Warning through its environment variable, and the server runs from
        // Racine.
        _serveur = Process.Start(new ProcessStartInfo("dotnet", [GetDll(), port.ToString(), Catalogue]) { UseShellExecute = false, WorkingDirectory = Racine, Environment = { ["Logging__LogLevel__Default"] = "Warning" } });
        // Ping is tried up to 100 times, 300 ms apart, which is about 30 s. After that the
        // assertion throws and the fixture cannot be built.
        for (var essai = 0; ; essai++)
        {
            using var client = new UpdaterAPIClient(Url);
            if (client.Ping().IsOperationReussie)
            {
                break;
            }

            Assert.True(essai < 100, "le remplaçant de l'API ne répond pas");
            Thread.Sleep(300);
        }
    }

    /// <summary>
    /// Binds and releases the port at once. A SocketException means something else holds it.
    /// </summary>
    private static bool IsLibre(int port)
    {
        try
        {
            var ecoute = new TcpListener(IPAddress.Loopback, port);
            ecoute.Start();
            ecoute.Stop();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    /// <summary>
    /// La dll du remplaçant, construite au besoin.
    /// </summary>
    private static string GetDll()
    {
        // Walks up from the test output folder to the first folder that holds
        // UpdaterService.csproj, which is taken as the repository root.
        var depot = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(depot.FullName, "UpdaterService.csproj")))
        {
            depot = depot.Parent;
        }

        var projet = Path.Combine(depot.FullName, "stubs", "UpdateApi");
        var dll = Path.Combine(projet, "bin", "Debug", "net10.0", "UpdateApi.dll");
        // Builds only when the dll is missing. An existing dll is used as it is, even if the
        // project has changed since.
        if (!File.Exists(dll))
        {
            Process.Start("dotnet", ["build", projet, "-c", "Debug"]).WaitForExit();
        }

        return dll;
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree. The wait comes before the delete so that no file
        // in Racine is still in use.
        _serveur.Kill(true);
        _serveur.WaitForExit();
        Directory.Delete(Racine, true);
    }
}

/// <summary>
/// Le moteur réel (UpdaterServiceEngine, AccessProduit, Cache, Persistance) contre le remplaçant de l'API ; chaque test a ses
/// propres données (racine AppData et dossier des éditions).
/// </summary>
[Collection("Moteur")]
public sealed class EngineTests(ApiRemplacement api)
{
    /// <summary>
    /// xUnit creates one instance per test, so each test gets a fresh 32-hex-digit folder under
    /// Racine, removed with Racine in Dispose.
    /// </summary>
    private readonly string _donnees = Directory.CreateDirectory(Path.Combine(api.Racine, Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>
    /// Calling it again with the same folder re-initialises everything over the same data, which
    /// ListeInstallee uses to act as a restart.
    /// </summary>
    private void Demarrer()
    {
        Environment.SetEnvironmentVariable("MYUPDATER_APPDATA", Path.Combine(_donnees, "appdata"));
        Environment.SetEnvironmentVariable(InstallPathHelper.VARIABLE_REPERTOIRE_EDITION, Path.Combine(_donnees, "editions"));
        Fabrique<IUpdaterAPIClient>.Initialiser(() => new UpdaterAPIClient(api.Url));
        Fabrique<IInstaller>.Initialiser(() => new Installer());
        Fabrique<ICache>.Initialiser(() => new Cache());
        Fabrique<IControleurCache>.Initialiser(() => new ControleurCache());
        Fabrique<IPrimoInstallHelper>.Initialiser(() => new PrimoInstallHelper());
        IPersistance persistance = new Persistance();
        UpdaterServiceEngine.Initialiser(persistance);
        Assert.True(AccessProduit.Initialiser(persistance).IsOperationReussie);
    }

    [Fact]
    public void GetLastVersion_DonneLaDerniereVersionDeChaqueProduit()
    {
        Demarrer();

        var service = UpdaterServiceEngine.GetLastVersion(EnumProduit.UpdaterService, EnumEdition.Updater, false);
        var manager = UpdaterServiceEngine.GetLastVersion(EnumProduit.UpdaterManager, EnumEdition.Updater, false);

        Assert.True(service.IsOperationReussie, service.MessageErreur);
        Assert.Equal("2.1.0.0", service.Retour.Version);
        Assert.True(manager.IsOperationReussie, manager.MessageErreur);
        Assert.Equal("3.0.0.0", manager.Retour.Version);
    }

    [Fact]
    public async Task Telecharger_MetLePaquetEnCacheApresControle_EtRefuseUnFichierAbime()
    {
        Demarrer();
        var informations = AccessProduit.GetProductsInformations(EnumEdition.Updater, [new Produit(EnumProduit.UpdaterManager, new MyVersion("3.0.0.0"), ApiRemplacement.Platform)]);
        Assert.True(informations.IsOperationReussie, informations.MessageErreur);

        // Each package information is turned into a download request. The engine then has to
        // fetch, check and record the file.
        var telecharges = await AccessProduit.Telecharger(informations.Retour.Select(x => x.ToProduitATelecharger()).ToList(), null, false);

        Assert.True(telecharges.IsOperationReussie, telecharges.MessageErreur);
        var information = informations.Retour.Single();
        var chemin = telecharges.Retour.Single().Chemin;
        // The file lands in the download folder under the package name. Its size, its Base64 MD5
        // and its bytes must all match the catalogue's.
        Assert.Equal(Path.Combine(ProduitTelechargedListe.GetCheminRepertoireProduitsTelecharged(), information.NomComplet), chemin);
        Assert.Equal(information.TailleTotale, new FileInfo(chemin).Length);
        Assert.Equal(information.HashContent, Convert.ToBase64String(MD5.HashData(File.ReadAllBytes(chemin))));
        Assert.Equal(File.ReadAllBytes(Path.Combine(api.Catalogue, information.NomComplet)), File.ReadAllBytes(chemin));
        Assert.Contains(new Persistance().GetProduitsTelecharged().Retour.Produits, x => x.Chemin == chemin);

        // Le fichier servi est abîmé après la lecture de ses informations : la taille et l'empreinte ne correspondent plus.
        var abime = AccessProduit.GetProductsInformations(EnumEdition.Updater, [new Produit(EnumProduit.UpdaterService, new MyVersion("2.0.0.0"), ApiRemplacement.Platform)]).Retour.Single();
        // The server still reports the old size and hash taken from the information read above,
        // while it now serves these few bytes.
        File.WriteAllText(Path.Combine(api.Catalogue, abime.NomComplet), "abîmé");

        var refus = await AccessProduit.Telecharger([abime.ToProduitATelecharger()], null, false);

        Assert.False(refus.IsOperationReussie);
        // A package that fails its check is neither kept on disk nor listed as downloaded.
        Assert.False(File.Exists(Path.Combine(ProduitTelechargedListe.GetCheminRepertoireProduitsTelecharged(), abime.NomComplet)));
        Assert.DoesNotContain(new Persistance().GetProduitsTelecharged().Retour.Produits, x => x.Produit.EnumProduit == EnumProduit.UpdaterService);
    }

    [Fact]
    public async Task Update_EnReferent_UnTelechargementEchoueNeBloquePasLaDemandeSuivante()
    {
        Demarrer();
        // The edition is published on another channel only: the server's version list for the referent download is empty.
        File.AppendAllLines(Path.Combine(api.Catalogue, "catalogue.txt"), ["channel;BETA;Beta;1;true", $"fichier;{EnumEdition.BusinessEvolution.GetLibelle()};BE_Data;x64;5.0.0.0;BETA;BE_Data.zip;BE_Data;BE_Data.exe;;"]);
        // Switches the engine to Referent mode on channel PROD, so the engine downloads through
        // the referent path.
        Assert.True(UpdaterServiceEngine.UpdateConfigReferent(string.Empty, 9095, EnumModeReferent.Referent, "PROD", true).IsOperationReussie);
        // A local function, so that each Update call gets its own request object.
        ProduitDemandedList Demande() => new([new ProduitDemanded(EnumProduit.UpdaterService, EnumPlatform.X86, false)], string.Empty, EnumEdition.Updater, MyVersion.Empty, InstallPathHelper.GetPathEdition(), false, true, string.Empty, 0, false, EnumPlatform.X86, string.Empty, string.Empty, string.Empty);

        var premiere = await UpdaterServiceEngine.Update(Demande());
        var seconde = await UpdaterServiceEngine.Update(Demande());

        Assert.False(premiere.IsOperationReussie);
        // Equal messages show the second call ran into the same failure rather than being held
        // back by the first one.
        Assert.Equal(premiere.MessageErreur, seconde.MessageErreur);
    }

    [Fact]
    public void ListeInstallee_EnregistreeEtRelueApresRedemarrage()
    {
        Demarrer();
        var editions = InstallPathHelper.GetPathEdition();
        var liste = UpdaterServiceEngine.GetProduitInstalledListe();
        var updater = liste.Produits.Single(x => x.EnumProduit == EnumProduit.UpdaterService);
        // A fresh list already holds the updater itself, placed in the MyUpdater folder of the
        // editions root.
        Assert.Equal(Path.Combine(editions, "MyUpdater"), updater.CheminRepertoireInstallationProduit);
        liste.Produits.Add(new ProduitInstalledServeurBE(new MyVersion("5.0.0.0"), EnumPlatform.X64, Path.Combine(editions, "BE_Server"), "admin", "s", "m"));
        liste.RepertoireDInstallationParEdition[EnumEdition.BusinessEvolution] = editions;
        Assert.True(new Persistance().EnregistrerProduitsInstalled(liste).IsOperationReussie);

        // Same folders, new Persistance and engine state: everything must now come back from the
        // saved file.
        Demarrer();

        var relue = UpdaterServiceEngine.GetProduitInstalledListe();
        Assert.NotSame(liste, relue);
        // NotSame together with Equal shows the list was read again from disk and compared by
        // value, not kept in memory.
        Assert.Equal(liste, relue);
        Assert.Equal(editions, relue.RepertoireDInstallationParEdition[EnumEdition.Updater]);
        Assert.Equal(editions, relue.RepertoireDInstallationParEdition[EnumEdition.BusinessEvolution]);
        // After reloading, the updater's entry carries the version of the running engine.
        Assert.Equal(UpdaterServiceEngine.GetServiceUpdaterVersion(), relue.Produits.Single(x => x.EnumProduit == EnumProduit.UpdaterService).Produit.Version);
        var serveur = Assert.IsType<ProduitInstalledServeurBE>(relue.Produits.Single(x => x.EnumProduit == EnumProduit.BusinessEvolutionServer));
        Assert.Equal(("admin", "5.0.0.0", EnumPlatform.X64), (serveur.Login, serveur.Produit.Version.Version, serveur.Produit.Platform));
    }

    [Fact]
    public void ListeInstallee_AbsenteDonneLaListeVide_AbimeeDonneUneErreur()
    {
        // Only the AppData variable is needed: Persistance is used alone, without the engine.
        Environment.SetEnvironmentVariable("MYUPDATER_APPDATA", Path.Combine(_donnees, "appdata"));
        var persistance = new Persistance();
        var absente = persistance.GetProduitsInstalled();
        Assert.True(absente.IsOperationReussie);
        Assert.Empty(absente.Retour.Produits);

        // The folder of the list file may not exist yet in a fresh AppData, so it is created
        // before the damaged file is written.
        Directory.CreateDirectory(Path.GetDirectoryName(ProduitInstalledListe.GetCheminFichier()));
        File.WriteAllText(ProduitInstalledListe.GetCheminFichier(), "abîmé");

        Assert.False(persistance.GetProduitsInstalled().IsOperationReussie);
    }

    [Fact]
    public void ConfigReferent_LueEtMiseAJour()
    {
        Demarrer();
        var config = UpdaterServiceEngine.GetConfigReferent();
        Assert.True(config.IsOperationReussie, config.MessageErreur);
        // With no saved configuration, the values are empty host, port 9095 and mode UnManaged.
        Assert.Equal((string.Empty, 9095, EnumModeReferent.UnManaged), (config.Retour.Host, config.Retour.Port, config.Retour.Mode));

        var miseAJour = UpdaterServiceEngine.UpdateConfigReferent("127.0.0.1", 9096, EnumModeReferent.UnManaged, "PROD", true);

        Assert.True(miseAJour.IsOperationReussie, miseAJour.MessageErreur);
        var relue = new Persistance().GetConfigReferent().Retour;
        Assert.Equal(("127.0.0.1", 9096, EnumModeReferent.UnManaged, "PROD"), (relue.Host, relue.Port, relue.Mode, relue.ChannelCode));
        // Updating the configuration keeps the same updater identifier.
        Assert.Equal(relue.IdServiceUpdater, UpdaterServiceEngine.GetConfigReferent().Retour.IdServiceUpdater);
        Assert.True(File.Exists(ConfigReferent.GetCheminFichier()));
        // Le canal enregistré sert aux requêtes suivantes.
        Assert.Equal("2.1.0.0", UpdaterServiceEngine.GetLastVersion(EnumProduit.UpdaterService, EnumEdition.Updater, false).Retour.Version);
    }
}
