namespace MyGlobal.FW.Helper;

/// <summary>
///     Représente le nom des journaux
/// </summary>
public enum EnumLog
{
    /// <summary>
    ///     Diagnostic
    /// </summary>
    LogDiagnostics = 1,

    /// <summary>
    ///     Erreur
    /// </summary>
    LogError = 0
}
