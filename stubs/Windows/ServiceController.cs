// Stand-in for the Windows service control manager as seen through System.ServiceProcess
// (ServiceController, ServiceControllerStatus), which Linux lacks: a service is registered by the
// file services/<name>.path of the stand-in folder (WindowsStandIn) holding its program, as
// programs/sc.exe create writes it. Start really starts that program with no arguments (a .dll through
// dotnet), its output in services/<name>.log, and records its pid in services/<name>.pid; Stop sends
// it SIGTERM (then kills it after 30 s) and clears the pid. Running = the recorded process is alive.
// W3SVC, the IIS service, runs while IIS is installed.
// Called members only.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace System.ServiceProcess;

public enum ServiceControllerStatus { Stopped = 1, StartPending = 2, StopPending = 3, Running = 4 }

public sealed class ServiceController : IDisposable
{
    public ServiceController(string name) => ServiceName = name;

    public string ServiceName { get; }

    public ServiceControllerStatus Status
    {
        get
        {
            if (ServiceName.Equals("W3SVC", StringComparison.OrdinalIgnoreCase) && Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp") != null)
            {
                return ServiceControllerStatus.Running;
            }

            if (!File.Exists(Fichier(".path"))) throw new InvalidOperationException($"Service {ServiceName} was not found on computer '.'.");
            return Processus() != null ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
        }
    }

    public static ServiceController[] GetServices()
        => Directory.GetFiles(Dossier, "*.path").Select(f => new ServiceController(Path.GetFileNameWithoutExtension(f))).ToArray();

    public void Start()
    {
        if (Status == ServiceControllerStatus.Running) throw new InvalidOperationException($"An instance of the service {ServiceName} is already running.");
        string programme = File.ReadAllText(Fichier(".path")).Trim().Trim('"');
        string lanceur = programme.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? "dotnet " : string.Empty;
        ProcessStartInfo info = new("/bin/sh", ["-c", $"cd \"$(dirname \"$0\")\" && exec {lanceur}\"$0\" </dev/null >>\"$1\" 2>&1", programme, Fichier(".log")]);
        File.WriteAllText(Fichier(".pid"), Process.Start(info)!.Id.ToString());
    }

    public void Stop()
    {
        using Process processus = Processus() ?? throw new InvalidOperationException($"Cannot stop {ServiceName} service on computer '.'.");
        kill(processus.Id, 15);
        for (int i = 0; i < 120 && Processus() != null; i++) Thread.Sleep(250);
        if (Processus() != null) processus.Kill(true);
        File.Delete(Fichier(".pid"));
    }

    public void WaitForStatus(ServiceControllerStatus desiredStatus) => WaitForStatus(desiredStatus, Timeout.InfiniteTimeSpan);

    public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
    {
        Stopwatch chrono = Stopwatch.StartNew();
        while (Status != desiredStatus)
        {
            if (timeout != Timeout.InfiniteTimeSpan && chrono.Elapsed > timeout) throw new TimeoutException($"Service {ServiceName} did not reach {desiredStatus}.");
            Thread.Sleep(250);
        }
    }

    public void Refresh()
    {
    }

    public void Dispose()
    {
    }

    private static string Dossier => Directory.CreateDirectory(Stubs.Windows.WindowsStandIn.Chemin("services")).FullName;

    private string Fichier(string extension) => Path.Combine(Dossier, ServiceName + extension);

    private Process Processus()
    {
        try
        {
            Process processus = File.Exists(Fichier(".pid")) ? Process.GetProcessById(int.Parse(File.ReadAllText(Fichier(".pid")))) : null;
            // An ended service that init does not reap stays a zombie (state Z): it no longer runs.
            string etat = processus is { HasExited: false } ? File.ReadAllText($"/proc/{processus.Id}/stat") : ")  Z";
            return etat[etat.LastIndexOf(')') + 2] != 'Z' ? processus : null;
        }
        catch (Exception ex) when (ex is ArgumentException or IOException)
        {
            return null;
        }
    }

    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int sig);
}
