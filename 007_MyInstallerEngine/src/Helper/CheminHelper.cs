/*
 * Extension wrappers over System.IO and string calls, so install code can read as
 * chemin.IsDossierExiste(). Each one passes its arguments straight through, so the exceptions of
 * the underlying call reach the caller unchanged.
 */
using MyUpdater.BI.Helpers;

namespace MyInstaller.Engine.Helper;

/// <summary>
/// Extensions de chemins et de textes des helpers d'installation
/// </summary>
internal static class CheminHelper
{
    internal static bool IsNullOrEmpty(this string? texte) => string.IsNullOrEmpty(texte);

    /// <summary>
    /// The comparison is ordinal and ignores case. Two nulls count as equal, but null and "" do
    /// not.
    /// </summary>
    internal static bool IsEquals(this string? texte, string? autre) => string.Equals(texte, autre, StringComparison.OrdinalIgnoreCase);

    internal static bool IsDossierExiste(this string? chemin) => Directory.Exists(chemin);

    internal static void CreerDossier(this string chemin) => Directory.CreateDirectory(chemin);

    internal static void SupprimerDossier(this string chemin, bool isRecursif) => Directory.Delete(chemin, isRecursif);

    /// <summary>
    /// The third argument, true, overwrites a destination file that already exists.
    /// </summary>
    internal static void CopierFichier(this string source, string destination) => File.Copy(source, destination, true);

    internal static IEnumerable<string> EnumererFichiers(this string chemin) => Directory.EnumerateFiles(chemin);

    internal static Version? GetVersionFromString(this string? texte) => VersionHelper.GetVersionFromString(texte, null);
}
