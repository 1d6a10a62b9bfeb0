namespace MyGlobal.FW.Helper;

/// <summary>
/// Selects the diagnostic journal; Default is the zero value.
/// </summary>
public enum EnumJournalDiagnostic
{
    Default,
    /// <summary>
    /// fichier TransformationMoteurCallBackEtl.log
    /// </summary>
    CallBackEtl
}
