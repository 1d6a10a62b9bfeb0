using System.Runtime.InteropServices;

namespace MyInstaller.Engine.Helper;

/// <summary>
/// Chemins du système : module ASP.NET Core d'IIS et dossiers des programmes (hors Windows, le dossier qui
/// contient celui de dotnet)
/// </summary>
public static class CheminSysteme
{
    public static string ModuleAspNetCore => Path.Combine(Environment.SystemDirectory, "inetsrv", "aspnetcorev2.dll");

    public static string ProgramFiles => Dossier(Environment.SpecialFolder.ProgramFiles);

    public static string ProgramFilesX86 => Dossier(Environment.SpecialFolder.ProgramFilesX86);

    private static string Dossier(Environment.SpecialFolder dossier)
        => Environment.GetFolderPath(dossier) is { Length: > 0 } chemin ? chemin : Path.GetFullPath(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "..", "..", "..", ".."));
}
