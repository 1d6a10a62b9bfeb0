/*
 * Starts processes with either one argument string or an argument list. It also reads a running
 * process's executable path through a Win32 call.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using VallaRix.FW.Helper;

namespace MyGlobal.FW.Helper;

public static class ProcessHelper
{
    /// <summary>
    ///     Lance un traitement
    /// </summary>
    /// <param name="url">L'url de lancement</param>
    /// <param name="parametres">Les paramètres</param>
    /// <param name="utiliserShellExecute">
    ///     Vrai si lancé avec le shell système dans le répertoire documents, faux si démarrer avec
    ///     le traitement courant
    /// </param>
    /// <param name="createNoWindow">Indique s'il faut lancer la commande en mode fenêtré</param>
    /// <param name="redirectStandardOutput">Voir l'affichage dans output</param>
    /// <param name="hideWindow">Masquer la fenêtre</param>
    public static Process Start(string            url,
                                string?           parametres               = "",
                                bool              utiliserShellExecute     = false,
                                bool              createNoWindow           = false,
                                bool              redirectStandardOutput   = false,
                                bool              hideWindow               = false)
    {
        var processStart = new ProcessStartInfo(url)
        {
            UseShellExecute = utiliserShellExecute,
            CreateNoWindow = createNoWindow,
            WindowStyle = hideWindow ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal,
            RedirectStandardOutput = redirectStandardOutput
        };
        // Arguments is set only when IsStringNullOrEmpty reports a non-empty value.
        if (!parametres.IsStringNullOrEmpty()) { processStart.Arguments = parametres; }

        // Process.Start can return null when no new process is started, for example when shell
        // execution hands the target to an already running process.
        var resultat = Process.Start(processStart);
        return resultat;
    }

    public static Process Start(string url, ICollection<string> parametres, bool utiliserShellExecute = false, bool createNoWindow = false, bool redirectStandardOutput = false, bool hideWindow = false)
    {
        var processStart = new ProcessStartInfo(url)
        {
            UseShellExecute = utiliserShellExecute,
            CreateNoWindow = createNoWindow,
            WindowStyle = hideWindow ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal,
            RedirectStandardOutput = redirectStandardOutput
        };
        // ArgumentList passes each element as a separate argument, so an element containing spaces
        // stays one argument without manual quoting.
        if (parametres.Count > 0) { processStart.ArgumentList.AddRange(parametres); }

        var resultat = Process.Start(processStart);
        return resultat;
    }

    /// <summary>
    /// Windows-only call; CharSet.Unicode selects the wide-character entry point.
    /// </summary>
    [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern bool QueryFullProcessImageName([In] nint hProcess, [In] uint dwFlags, [Out] StringBuilder lpExeName, [In, Out] ref uint lpdwSize);

    /// <summary>
    /// Flag 0 asks for the path in Win32 format. The result is null if the handle cannot be read or
    /// the call fails.
    /// </summary>
    public static string? GetMainModuleFileName(this Process process, int buffer = 1024)
    {
        var fileNameBuilder = new StringBuilder(buffer);
        // The size is counted in characters, and a successful call overwrites it with the length
        // written. A path longer than the buffer makes the call fail, and the method returns null.
        uint capacity = (uint)fileNameBuilder.Capacity + 1;

        nint handle;
        // Reading Handle throws Win32Exception when access to the process is denied; that case
        // returns null.
        try { handle = process.Handle; } catch (Win32Exception) { return null; }
        if (!QueryFullProcessImageName(handle, 0, fileNameBuilder, ref capacity)) return null;
        var resultat = fileNameBuilder.ToString();
        
        return resultat;
    }
}
