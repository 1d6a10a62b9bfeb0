/*
 * Writes one journal entry: it resolves the file, optionally writes a product and version line,
 * then the timestamped text. Size trimming uses the path Ecrire returns, which may be a dated
 * fallback.
 */
using MyFile.Data.Helper;

namespace MyGlobal.FW.Helper;

public static partial class Journal
{
    #region Methods

    private static void EcrireJournal(string texte, EnumLog log, EnumJournalDiagnostic journalDiagnostic)
    {
        var cheminJournal = GetCheminJournal(log, journalDiagnostic);
        // && binds before ||, so this tests the default diagnostics journal or the error journal.
        if (log == EnumLog.LogDiagnostics && journalDiagnostic == EnumJournalDiagnostic.Default && _LogDiagnosticEcrireInfoVersion ||
            log == EnumLog.LogError && _LogErreurEcrireInfoVersion
           )
        {
            Ecrire(cheminJournal, _LibelleProduit + " " + _Version, null, false, true);
        }
        var ligne = $"{DateTime.Now.ToShortDateAndTimeAndMillisecondString()} - {texte}";
        var cheminEcrit = Ecrire(cheminJournal, ligne, null, false, true);
        GestionTailleFichier(cheminEcrit, true, true);
    }
    #endregion
}
