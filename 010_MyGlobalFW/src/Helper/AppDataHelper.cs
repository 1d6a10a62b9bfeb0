namespace MyGlobal.FW.Helper;

public static class AppDataHelper
{
    /// <summary>
    /// The machine-wide data folder of the programs: MYUPDATER_APPDATA when set, else a folder in
    /// the common application data.
    /// </summary>
    public static string GetCheminAppDataMachineRacine()
        => Environment.GetEnvironmentVariable("MYUPDATER_APPDATA") is { Length: > 0 } racine
            ? racine
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MyUpdater");
}
