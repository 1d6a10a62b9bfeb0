/*
 * Creates and deletes shortcuts as Internet Shortcut (.url) text files. Each public method first
 * builds the file path from the shortcut name through Bureau or Programme. Their shared Dossier
 * helper falls back to a folder under the machine AppData root when the system reports no such
 * special folder. Creer and Supprimer then do the file work, log any exception and return it as a
 * failure instead of throwing.
 */
using MyException.FW.Classe;
using MyGlobal.FW.Helper;

namespace MyInstaller.Engine.Helper;

/// <summary>
/// Raccourcis (fichiers .url) du bureau et du menu des programmes communs ; hors Windows, qui n'a pas ces
/// dossiers, dans le dossier Raccourcis des données de la machine
/// </summary>
public static class IconeHelper
{
    public static RetourAvecErreur CreerIconeBureau(string nom, string cible, string cheminIcone) => Creer(Bureau(nom), cible, cheminIcone);

    public static RetourAvecErreur CreerRaccourciProgramme(string nom, string cible, string cheminIcone) => Creer(Programme(nom), cible, cheminIcone);

    public static RetourAvecErreur SupprimerIconeBureau(string nom) => Supprimer(Bureau(nom));

    public static RetourAvecErreur SupprimerRaccourciProgramme(string nom) => Supprimer(Programme(nom));

    private static string Bureau(string nom) => Path.Combine(Dossier(Environment.SpecialFolder.CommonDesktopDirectory, "Bureau"), nom + ".url");

    private static string Programme(string nom) => Path.Combine(Dossier(Environment.SpecialFolder.CommonPrograms, "Programmes"), nom + ".url");

    private static string Dossier(Environment.SpecialFolder dossier, string nom)
        => Environment.GetFolderPath(dossier) is { Length: > 0 } chemin ? chemin : Directory.CreateDirectory(Path.Combine(AppDataHelper.GetCheminAppDataMachineRacine(), "Raccourcis", nom)).FullName;

    private static RetourAvecErreur Creer(string cheminRaccourci, string cible, string cheminIcone)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(cheminRaccourci)!);
            string url = Uri.TryCreate(cible, UriKind.Absolute, out Uri uri) ? uri.AbsoluteUri : cible;
            // Lines end with CRLF. A null icon path leaves out both the IconFile line and the
            // IconIndex line.
            File.WriteAllText(cheminRaccourci, "[InternetShortcut]\r\nURL=" + url + (cheminIcone == null ? string.Empty : "\r\nIconFile=" + cheminIcone + "\r\nIconIndex=0") + "\r\n");
            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true);
        }
    }

    private static RetourAvecErreur Supprimer(string cheminRaccourci)
    {
        try
        {
            // Dossier has already made sure the folder exists, and File.Delete does not throw for
            // a missing file, so deleting a shortcut that is absent succeeds.
            File.Delete(cheminRaccourci);
            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true);
        }
    }
}
