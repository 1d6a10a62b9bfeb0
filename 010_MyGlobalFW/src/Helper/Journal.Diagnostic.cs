namespace MyGlobal.FW.Helper;

public static partial class Journal
{
    /// <summary>
    /// Default is always active, so untyped diagnostic writes are never filtered; the other
    /// categories stay off until enabled.
    /// </summary>
    private static readonly List<EnumJournalDiagnostic> _TypeDiagnosticsActived = [ EnumJournalDiagnostic.Default ];

    /// <summary>
    ///     Permet d'activer un type de diagnostic
    /// </summary>
    /// <param name="journal">Type de diagnostic souhaité</param>
    public static void ActiverTypeDiagnostic(EnumJournalDiagnostic journal)
    {
        // Guards against duplicates, so the list holds each category at most once. The list is
        // shared by the threads that write diagnostics, so it is read and changed under its lock.
        lock (_TypeDiagnosticsActived)
        {
            if (_TypeDiagnosticsActived.Contains(journal)) { return; }
            _TypeDiagnosticsActived.Add(journal);
        }
    }

    /// <summary>
    ///     Permet de désactiver un type de diagnostic
    /// </summary>
    /// <param name="journal">Type de diagnostic souhaité</param>
    public static void DesactiverTypeDiagnostic(EnumJournalDiagnostic journal)
    {
        // Removing an absent category is a no-op.
        lock (_TypeDiagnosticsActived)
        {
            if (!_TypeDiagnosticsActived.Contains(journal)) { return; }
            _TypeDiagnosticsActived.Remove(journal);
        }
    }
}
