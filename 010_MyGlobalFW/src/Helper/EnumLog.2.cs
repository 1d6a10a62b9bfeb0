namespace MyGlobal.FW.Helper;

public enum EnumLog
{
    LogError,
    LogDiagnostics
}
