/*
 * Manages the MyUpdaterService entry in the service control manager. Stop and start go through
 * Controler, which opens a ServiceController on that name, runs the given action, and turns any
 * exception into a logged failure. Create and delete run sc.exe through Sc, which reads the tool's
 * output and returns it as the error message when the exit code is not zero.
 */
using System.Diagnostics;
using System.ServiceProcess;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW.Helper;

/// <summary>
/// This program as a service of the service control manager: ServiceController for status, start and stop,
/// sc.exe for create and delete (ServiceController can do neither). Registered with no arguments: host mode.
/// </summary>
static class ServiceHelpers
{
    private const string NomService = "MyUpdaterService";

    /// <summary>
    /// The name is compared with ==, so the match is ordinal and case-sensitive.
    /// </summary>
    public static bool IsServiceInstalled() => ServiceController.GetServices().Any(s => s.ServiceName == NomService);

    public static RetourAvecErreur StopService() => Controler(service =>
    {
        if (service.Status != ServiceControllerStatus.Stopped)
        {
            service.Stop();
            // If the service has not stopped after one minute, WaitForStatus throws; Controler
            // catches the exception and reports it as a failure.
            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
        }
    });

    public static RetourAvecErreur StartService(bool isAttendre) => Controler(service =>
    {
        // Starting a service that is already running throws, which comes back as a failure; when
        // isAttendre is false, the method returns as soon as the start request is sent.
        service.Start();
        if (isAttendre)
        {
            service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
        }
    });

    /// <summary>
    /// Registers this program: its exe, or its dll when started by "dotnet".
    /// </summary>
    public static RetourAvecErreur CreerService() => Sc("create", NomService, "binPath=", Path.GetFileNameWithoutExtension(Environment.ProcessPath) == "dotnet" ? typeof(ServiceHelpers).Assembly.Location : Environment.ProcessPath, "start=", "auto");

    public static RetourAvecErreur DeleteService() => Sc("delete", NomService);

    public static void EcrireJournal(this IRetourAvecErreur retour) => Journal.EcrireErreur(retour.MessageErreur);

    public static void EcrireException(this Exception ex) => Journal.EcrireException(ex);

    private static RetourAvecErreur Controler(Action<ServiceController> action)
    {
        try
        {
            using ServiceController service = new(NomService);
            action(service);
            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true, null);
        }
    }

    private static RetourAvecErreur Sc(params string[] arguments)
    {
        using Process sc = Process.Start(new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "sc.exe"), arguments) { RedirectStandardOutput = true });
        // The output is read to the end before WaitForExit so that a full output pipe cannot block
        // sc.exe while this process waits for it to exit.
        string sortie = sc.StandardOutput.ReadToEnd();
        sc.WaitForExit();
        return sc.ExitCode == 0 ? RetourAvecErreur.OperationReussie : new RetourAvecErreur(false, sortie);
    }
}
