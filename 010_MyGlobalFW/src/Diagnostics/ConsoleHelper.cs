/*
 * Diagnostic output that is switched off when Diagnostics.IsActif is false. Each public write
 * checks that flag, then goes through InterneWriteLigne. That method sends the message to the
 * console with a timestamp, to Trace, to the diagnostics journal, to an in-memory list and to
 * NouvelleLigne subscribers. The list is shared, so it is only touched under _LockLogs: Export
 * copies it and ReInitialiser empties it, while journal files are left as they are.
 */
using MyException.FW.Interface;
using MyGlobal.FW.Events;
using MyGlobal.FW.Helper;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace MyGlobal.FW.Diagnostics;

public static class ConsoleHelper
{
    private static readonly object _LockLogs = new();
    private static readonly List<string> _Logs = [ ];
    private static void InterneWriteLigne(string message)
    {
        Console.WriteLine(DateTime.Now.ToString(CultureInfo.CurrentCulture) + " - " + message);
        Trace.TraceInformation(message);
        Journal.EcrireJournal(message, EnumLog.LogDiagnostics);
        lock (_LockLogs) { _Logs.Add(message); }

        // Raised after the list lock is released, with a null sender because the class is static.
        NouvelleLigne?.Invoke(null, new MessageEventArgs(message));
    }

    public static event EventHandler<MessageEventArgs>? NouvelleLigne;

    public static void WriteLine(string message)
    {
        if (!Diagnostics.IsActif) { return; }

        InterneWriteLigne(message);
    }

    /// <summary>
    ///     Permet d'écrire dans la sortie en cours la valeur passée en paramètre
    /// </summary>
    /// <param name="valeur">La valeur à imprimer</param>
    public static void WriteLine(int valeur)
    {
        if (!Diagnostics.IsActif) { return; }

        InterneWriteLigne(valeur.ToString());
    }

    /// <summary>
    /// The same object is returned even when diagnostics are off, so this extension can sit inside
    /// a call chain.
    /// </summary>
    public static T WriteLine<T>(this T retour, string complement = "") where T : IRetourAvecErreur
    {
        if (Diagnostics.IsActif)
        {
            // Example: a failure with MessageErreur "X" and complement "Y" gives "Résultat : False
            // - X : Y".
            var message = $"Résultat : {retour.IsOperationReussie}";
            if (!string.IsNullOrEmpty(retour.MessageErreur)) { message += " - " + retour.MessageErreur; }

            if (!string.IsNullOrEmpty(retour.DetailErreur)) { message += " - " + retour.DetailErreur; }

            if (!string.IsNullOrEmpty(complement)) { message += " : " + complement; }

            InterneWriteLigne(message);
        }

        return retour;
    }

    /// <summary>
    /// Goes through WriteLine(string), so the IsActif check applies.
    /// </summary>
    public static void WriteRequete(string requete) { WriteLine("Requête : \n" + requete); }

    public static string Export()
    {
        StringBuilder builder = new();
        lock (_LockLogs)
        {
            _Logs.ForEach(message =>
            {
                builder.AppendLine(message);
            });
        }
        return builder.ToString();
    }

    public static void ReInitialiser() { lock ( _LockLogs ) { _Logs.Clear(); } }
}
