using MyException.FW.Helper;
using MyFile.Data.Helper;

namespace MyGlobal.FW.Helper;

public static partial class Journal
{
    #region Methods

    /// <summary>
    ///     Permet d'écrireun texte dans les diagnostics
    /// </summary>
    /// <param name="texte">Texte</param>
    public static void EcrireDiagnostic(string texte) { EcrireJournal(texte, EnumLog.LogDiagnostics); }

    /// <summary>
    ///     Permet d'écrire dans le journal indiqué (si activé)
    /// </summary>
    /// <param name="journalDiagnostic">Le journal des diagonstics</param>
    /// <param name="getMessage">Le message à écrire</param>
    public static void EcrireDiagnostic(EnumJournalDiagnostic journalDiagnostic, Func<string> getMessage)
    {
        // The message delegate is invoked only when the category is active, so a costly message is
        // never built for a disabled category.
        lock (_TypeDiagnosticsActived) { if (!_TypeDiagnosticsActived.Contains(journalDiagnostic)) { return; } }
        EcrireJournal(getMessage.Invoke(), EnumLog.LogDiagnostics, journalDiagnostic);
    }

    /// <summary>
    ///     Permet d'écrire un exception dans les journaux
    /// </summary>
    /// <param name="ex">L'exception à écrire</param>
    /// <param name="prefixe">Le préfixe avant l'exception</param>
    public static void EcrireException(Exception ex, string? prefixe = null) { EcrireJournal(prefixe + ExceptionHelper.GetMessage(ex, true), EnumLog.LogError); }

    /// <summary>
    ///     Permet d'écrireun texte dans les erreurs
    /// </summary>
    /// <param name="texte">Texte</param>
    public static void EcrireErreur(string texte) { EcrireJournal(texte, EnumLog.LogError); }

    /// <summary>
    ///     Permet d'écrire dans un journal texte
    /// </summary>
    /// <param name="texte">Le texte du journal</param>
    /// <param name="log">Le type de journal</param>
    public static void EcrireJournal(string texte, EnumLog log) { EcrireJournal(texte, log, EnumJournalDiagnostic.Default); }


    /// <summary>
    /// Writes one line under the lock and returns the path that was used. It tries the plain path
    /// first, then a day-stamped name, then a day-and-minute-stamped name, each step only if the
    /// previous one failed. The returned path is the last one tried even if that third write also
    /// failed.
    /// </summary>
    public static string Ecrire(string chemin, string contenu, string? entete, bool isVerifierEntete, bool isAvecBOM)
    {
        lock (_ThisLock)
        {
            //On gère le dossier pour la création du fichier
            var nomDossier = PathHelper.GetNomDossier(chemin);
            // Creates the parent folder first so the first write to a new journal folder does not
            // fail for a missing directory.
            if (!string.IsNullOrEmpty(nomDossier) &&
                !DirectoryHelper.IsDossierExiste(nomDossier)
            ) { DirectoryHelper.CreerDossier(nomDossier); }

            //On gère la persistance du fichier sous l'arborescence par défaut
            var fichier = GetCheminFichier(chemin, false, false);
            // A failed write, for example a file locked by another process, falls through to a
            // dated file instead of losing the line.
            if (!TryEcrire(fichier, contenu, entete, isVerifierEntete, isAvecBOM))
            {
                //Persitence sous l'arborescence par jour
                fichier = GetCheminFichier(chemin, true, false);
                if (!TryEcrire(fichier, contenu, entete, isVerifierEntete, isAvecBOM))
                {
                    //Persitence sous l'arborescence par jour + heure
                    fichier = GetCheminFichier(chemin, true, true);
                    TryEcrire(fichier, contenu, entete, isVerifierEntete, isAvecBOM);
                }
            }
            return fichier;
        }
    }

    #endregion

    #region Methods private - Helper

    /// <summary>
    /// Caps the file at the journal size limit and keeps the header line when asked. Any failure is
    /// swallowed so that size handling can never stop a log write.
    /// </summary>
    private static void GestionTailleFichier(string chemin, bool isGarderEntete, bool isAvecBOM)
    {
        lock (_ThisLock)
        {
            try
            {
                FileHelper.GestionTailleFichier(chemin, EncodingHelper.GetUTF8(isAvecBOM), _NB_MEGA_OCTETS_FICHIER_JOURNAL, isGarderEntete);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Without a timestamp the path is returned as is. With one, "C:\Log\LogError.txt" becomes
    /// "C:\Log\LogError_2024-05-03.txt", or "C:\Log\LogError_2024-05-03_14-07.txt" with the hour.
    /// </summary>
    private static string GetCheminFichier(string chemin, bool isAvecHorodate, bool isAvecHorodateHeure)
    {
        //Si la gestion d'hortodate est active, on ajoute l'horodate au nom du fichier
        if (isAvecHorodate)
        {
            var nomDossier = InsureAntiSlashFinalHelper.InsureAntiSlashFinal(PathHelper.GetNomDossier(chemin));
            var nomFichier = PathHelper.GetNomFichier(chemin, false);
            // The date and the hour come from one clock read.
            var maintenant = DateTime.Now;
            nomFichier += "_" + maintenant.ToString(_HORODATE_FORMAT);
            if (isAvecHorodateHeure) { nomFichier += "_" + maintenant.ToString("HH-mm"); }
            var extension = PathHelper.GetExtension(chemin);
            //Ajoute le nom du fichier au nom du dossier
            nomDossier += nomFichier;
            //Ajoute l'extension au nom du dossier
            chemin = nomDossier + extension;
        }
        return chemin;
    }

    /// <summary>
    /// Returns false instead of throwing, so the caller can move on to the next fallback path.
    /// </summary>
    private static bool TryEcrire(string chemin,
                                  string contenu,
                                  string? entete,
                                  bool isVerifierEntete,
                                  bool isAvecBom)
    {
        // On évite que si une entête est en paramètre et si l'entête est différente alors on déplace le fichier existant en backup
        try
        {
            // A missing file gets the header written with its first line.
            var isCreerEntete = !FileHelper.IsFichierExiste(chemin);
            // Only an existing file with a non-empty expected header is checked.
            if (isVerifierEntete && !isCreerEntete && !string.IsNullOrEmpty(entete))
            {
                var retourEcrireTexte = FileHelper.LireLigne(chemin, EncodingHelper.GetUTF8(isAvecBom));
                // When the first line cannot be read, this path is reported as failed so the next
                // fallback is tried.
                if (retourEcrireTexte.Item1)
                {
                    // A first line that differs from the expected header moves the existing file
                    // to a dated backup, and the header is then written into a new file.
                    if (retourEcrireTexte.Item2?.First() != entete)
                    {
                        FileHelper.DeplacerFichier(chemin, GetCheminFichierBackup(chemin));
                        isCreerEntete = true;
                    }
                }
                else 
                    return false;
            }
            FileHelper.EcrireLigne(chemin, EncodingHelper.GetUTF8(isAvecBom), contenu, isCreerEntete ? entete : null);
            return true;
        }
        catch { return false; }
    }

    #endregion

    #region Methods private

    private static string GetCheminJournal(EnumLog typeJournal, EnumJournalDiagnostic journalDiagnostic)
    {
        return InsureAntiSlashFinalHelper.InsureAntiSlashFinal(_PathJournal) + typeJournal.GetFile(journalDiagnostic);
    }

    private static string GetCheminFichierBackup(string chemin)
    {
        return 
            InsureAntiSlashFinalHelper.InsureAntiSlashFinal(PathHelper.GetNomDossier(chemin)) +
            PathHelper.GetNomFichier(chemin, false) +
            "_backup_" +
            DateTime.Now.ToString(_HORODATE_FORMAT) +             
            PathHelper.GetExtension(chemin);
    }

    #endregion
}
