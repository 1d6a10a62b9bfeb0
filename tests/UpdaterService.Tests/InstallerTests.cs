/*
 * Drives the installer built by InterneFabrique end to end against the stub Windows programs and
 * state files, then checks the results on disk, in the stub registry file, in IIS and in the
 * service list. Each test gets a fresh temporary folder that holds its zip packages, its install
 * folders and the appdata tree the stubs write to. The constructor points MYUPDATER_APPDATA at
 * that tree, and Dispose restores the variable and deletes the folder. Zip, Sc and Registre are
 * shared helpers for building packages, running sc.exe and reading the stub registry.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Web.Administration;
using MyInstaller.Engine;
using MyInstaller.Engine.Helper;
using MyInstaller.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using Xunit;

namespace UpdaterService.Tests;

/// <summary>
/// Parallelization is disabled because every test rewrites process-wide environment variables that
/// the installer and the stub programs read.
/// </summary>
[CollectionDefinition("Installeur", DisableParallelization = true)]
public sealed class InstalleurCollection;

/// <summary>
/// The installer as the engine calls it, on the Windows stand-ins of stubs/Windows: their state lives under
/// MYUPDATER_APPDATA (a new folder per test, so the class runs alone) and their programs (sc.exe, msiexec.exe, dism.exe) are put on PATH.
/// </summary>
[Collection("Installeur")]
public sealed class InstallerTests : IDisposable
{
    private readonly string m_Dossier = Directory.CreateTempSubdirectory("installer").FullName;
    private readonly IInstaller m_Installer = InterneFabrique.Fabriquer_Installeur();
    /// <summary>
    /// Holds the value from before the test so Dispose can put it back; if it was unset this is
    /// null, and setting null removes the variable again.
    /// </summary>
    private readonly string m_AppData = Environment.GetEnvironmentVariable("MYUPDATER_APPDATA");

    public InstallerTests()
    {
        Environment.SetEnvironmentVariable("MYUPDATER_APPDATA", Path.Combine(m_Dossier, "appdata"));
        string programmes = Path.Combine(Racine(), "stubs", "Windows", "programs");
        // PATH is process-wide and is never restored, so without this check each new test instance
        // would prepend the same folder again.
        if (!Environment.GetEnvironmentVariable("PATH")!.Contains(programmes))
        {
            // Prepending makes these sc.exe, msiexec.exe and dism.exe the first ones found by
            // name.
            Environment.SetEnvironmentVariable("PATH", programmes + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("MYUPDATER_APPDATA", m_AppData);
        // The recursive delete removes the packages, the install folders and the appdata tree in
        // one step.
        Directory.Delete(m_Dossier, true);
    }

    [Fact]
    public void PackageZipInstalleEnregistrePuisSupprime()
    {
        string dossier = Path.Combine(m_Dossier, "MyUpdaterServer");
        string exe = Path.Combine(dossier, "MyManager");
        // 0b111_101_101 is octal 0755 (rwxr-xr-x); the data file passes mode 0, so Zip writes it
        // with no Unix attributes.
        string package = Zip("manager.zip", ("MyManager", "#!/bin/sh\necho manager\n", 0b111_101_101), ("lib/donnees.txt", "donnees", 0));

        var retour = m_Installer.InstallerProduit(new ProduitAInstaller(new Produit(EnumProduit.UpdaterManager, new MyVersion("1.0.0"), EnumPlatform.X64),
                                                                         package, dossier, true, null, exe, string.Empty, 0, false));

        Assert.True(retour.IsOperationReussie, retour.MessageErreur);
        Assert.Equal("donnees", File.ReadAllText(Path.Combine(dossier, "lib", "donnees.txt")));
        // Passes only if the mode stored in the zip entry is applied when the package is
        // extracted.
        Assert.True(File.GetUnixFileMode(exe).HasFlag(UnixFileMode.UserExecute));
        // The desktop shortcut is a .url file named after the product label, under
        // appdata/Raccourcis/Bureau.
        string bureau = Path.Combine(m_Dossier, "appdata", "Raccourcis", "Bureau", EnumProduit.UpdaterManager.GetLibelle() + ".url");
        Assert.Contains(new Uri(exe).AbsoluteUri, File.ReadAllText(bureau));
        // Lines in registry.txt are tab-separated as name, type and value, so this matches the
        // ManagerPath value holding the install folder.
        Assert.Contains("ManagerPath\tString\t" + dossier, Registre());

        // Removal must undo all three effects of the install: the folder, the shortcut and the
        // registry value.
        var suppression = m_Installer.SupprimerProduit(EnumProduit.UpdaterManager, dossier, exe);

        Assert.True(suppression.IsOperationReussie, suppression.MessageErreur);
        Assert.False(Directory.Exists(dossier));
        Assert.False(File.Exists(bureau));
        Assert.DoesNotContain("ManagerPath", Registre());
    }

    [Fact]
    public void PackageAbsentEstUneErreur()
    {
        string dossier = Path.Combine(m_Dossier, "Absent");

        var retour = m_Installer.InstallerProduit(new ProduitAInstaller(new Produit(EnumProduit.UpdaterManager, new MyVersion("1.0.0"), EnumPlatform.X64),
                                                                         Path.Combine(m_Dossier, "absent.zip"), dossier, false, null, Path.Combine(dossier, "x"), string.Empty, 0, false));

        Assert.False(retour.IsOperationReussie);
        // A missing package must fail before the target folder is created.
        Assert.False(Directory.Exists(dossier));
    }

    [Fact]
    public void CenterNonDeployeGardeSesFichiersDeConfiguration()
    {
        string dossier = Directory.CreateDirectory(Path.Combine(m_Dossier, "Center")).FullName;
        // The folder already exists with a config file, so the failed install must leave that
        // file's contents unchanged.
        File.WriteAllText(Path.Combine(dossier, "appsettings.json"), "{\"site\":1}");

        var retour = m_Installer.InstallerProduit(new ProduitAInstaller(new Produit(EnumProduit.BusinessEvolutionCenter, new MyVersion("1.0.0"), EnumPlatform.X64),
                                                                         Path.Combine(m_Dossier, "absent.zip"), dossier, false, null, string.Empty, string.Empty, 8443, false));

        Assert.False(retour.IsOperationReussie);
        Assert.Equal("{\"site\":1}", File.ReadAllText(Path.Combine(dossier, "appsettings.json")));
    }

    [Fact]
    public void PortDuSiteCenterTrouveParIISHelper()
    {
        // The first call reports that a restart is needed and the second reports OK, so the IIS
        // state persists between calls.
        Assert.Equal(EnumRetourInstallation.NeedRestart, m_Installer.InstallIIS().Retour);
        Assert.Equal(EnumRetourInstallation.OK, m_Installer.InstallIIS().Retour);
        string dossier = Path.Combine(m_Dossier, "Center");
        string package = Zip("center.zip", ("appsettings.json", "{}", 0), ("WebCenter.dll", "dll", 0));

        var retour = m_Installer.InstallerProduit(new ProduitAInstaller(new Produit(EnumProduit.BusinessEvolutionCenter, new MyVersion("1.0.0"), EnumPlatform.X64),
                                                                         package, dossier, false, null, string.Empty, string.Empty, 8443, false));

        Assert.True(retour.IsOperationReussie, retour.MessageErreur);
        // The 8443 passed to ProduitAInstaller is read back as the site port, both through the
        // installer and through IISHelper directly.
        Assert.Equal(8443, m_Installer.GetPortCenter(dossier).Retour);
        Assert.Equal(8443, IISHelper.GetPortCenter(dossier).Retour);
        Assert.True(m_Installer.StopCenterSiInstalled(dossier).IsOperationReussie);
        // A new ServerManager is created for each check so that it reads the current site state.
        Assert.Equal(ObjectState.Stopped, new ServerManager().Sites.Single(s => s.Name == "Center").State);
        Assert.True(m_Installer.StartCenterSiInstalled(dossier).IsOperationReussie);
        Assert.Equal(ObjectState.Started, new ServerManager().Sites.Single(s => s.Name == "Center").State);

        // Un site inconnu : aucun site trouvé, le port par défaut, rien de démarré.
        string inconnu = Path.Combine(m_Dossier, "Inconnu");
        Assert.False(IISHelper.IsWebsiteExistsByPhysicalPath(inconnu).Retour);
        // With no site at that path, the port falls back to 8080, and starting reports success
        // without creating a site, which leaves Center as the single site.
        Assert.Equal(8080, m_Installer.GetPortCenter(inconnu).Retour);
        Assert.True(m_Installer.StartCenterSiInstalled(inconnu).IsOperationReussie);
        Assert.Single(new ServerManager().Sites);
    }

    [Fact]
    public void ProtocoleDetecteParRegistryHelper()
    {
        Assert.False(RegistryHelper.DetectProtocolInstallation().Retour);
        string package = Path.Combine(m_Dossier, "protocole.msi");
        // The package is a text file holding one registry line, which the stub msiexec applies
        // under the 64-bit HKEY_LOCAL_MACHINE key.
        File.WriteAllText(package, "64:HKEY_LOCAL_MACHINE\\" + CRegistreConstants.cKeyProtocolURL + "\t\tString\tURL:PRIMO Protocol\n");
        using (Process msiexec = Process.Start("msiexec.exe", ["/i", package, "/qn"]))
        {
            msiexec.WaitForExit();
            Assert.Equal(0, msiexec.ExitCode);
        }

        var retour = RegistryHelper.DetectProtocolInstallation();

        Assert.True(retour.IsOperationReussie);
        Assert.True(retour.Retour);
    }

    [Fact]
    public void ServiceProduitArreteEtDemarreParLeServiceStandIn()
    {
        string programme = Path.Combine(m_Dossier, "service.sh");
        // exec replaces the shell with a long sleep, so the service stays Running until it is
        // stopped.
        File.WriteAllText(programme, "#!/bin/sh\nexec sleep 300\n");
        File.SetUnixFileMode(programme, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        // As with the real sc.exe, binPath= and its value are passed as separate arguments.
        Sc("create", ConstanteInstaller.NOM_SERVICE_SERVEUR, "binPath=", programme);
        using ServiceController service = new(ConstanteInstaller.NOM_SERVICE_SERVEUR);
        service.Start();
        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
        // This exe is never created, so stopping relies on the service named NOM_SERVICE_SERVEUR
        // rather than on that file.
        string exeAbsent = Path.Combine(m_Dossier, "MyApiClient.exe");

        Assert.True(m_Installer.CanStopService(exeAbsent).Retour);
        Assert.True(m_Installer.StopService(exeAbsent).IsOperationReussie);

        Assert.Equal(ServiceControllerStatus.Stopped, service.Status);
        Sc("start", ConstanteInstaller.NOM_SERVICE_SERVEUR);
        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
        service.Stop();
        Assert.Equal(ServiceControllerStatus.Stopped, service.Status);
        Sc("delete", ConstanteInstaller.NOM_SERVICE_SERVEUR);
        // After the delete, no service may remain in the stub service list.
        Assert.Empty(ServiceController.GetServices());
    }

    /// <summary>
    /// CallerFilePath gives this source file's path at compile time; going up two folders from
    /// tests/UpdaterService.Tests reaches the root that holds stubs.
    /// </summary>
    private static string Racine([CallerFilePath] string fichier = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fichier)!, "..", ".."));

    private string Registre() => File.ReadAllText(Path.Combine(m_Dossier, "appdata", "Windows", "registry.txt"));

    /// <summary>
    /// Runs sc.exe, waits for it to exit and fails the test on any non-zero exit code.
    /// </summary>
    private static void Sc(params string[] arguments)
    {
        using Process sc = Process.Start("sc.exe", arguments);
        sc.WaitForExit();
        Assert.Equal(0, sc.ExitCode);
    }

    private string Zip(string nom, params (string Nom, string Contenu, int Mode)[] fichiers)
    {
        string chemin = Path.Combine(m_Dossier, nom);
        using ZipOutputStream zip = new(File.Create(chemin));
        foreach ((string nomFichier, string contenu, int mode) in fichiers)
        {
            ZipEntry entree = new(nomFichier);
            if (mode != 0)
            {
                // Zip stores Unix permissions in the upper 16 bits of the external attributes; for
                // 0755 the value is 0x1ED << 16, and that is read only when the host system is
                // Unix.
                entree.HostSystem = (int)HostSystemID.Unix;
                entree.ExternalFileAttributes = mode << 16;
            }

            zip.PutNextEntry(entree);
            byte[] octets = System.Text.Encoding.UTF8.GetBytes(contenu);
            zip.Write(octets, 0, octets.Length);
        }

        return chemin;
    }
}
