namespace MyUpdaterService.Engine;

public static class InstallPathHelper
{
    public const string VARIABLE_REPERTOIRE_EDITION = "MYUPDATER_EDITION_ROOT";

    /// <summary>
    /// Dossier des éditions : la variable d'environnement MYUPDATER_EDITION_ROOT si elle est définie, sinon le dossier parent
    /// de celui du programme (le service tourne dans &lt;édition&gt;/MyUpdater).
    /// </summary>
    public static string GetPathEdition()
        => Environment.GetEnvironmentVariable(VARIABLE_REPERTOIRE_EDITION) is { Length: > 0 } repertoire
            ? repertoire
            : Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory));
}
