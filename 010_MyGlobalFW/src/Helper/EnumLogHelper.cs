namespace MyGlobal.FW.Helper;

public static class EnumLogHelper
{
   /// <summary>
    ///     Permet de récupérer le nom du fichier associé
    /// </summary>
    /// <param name="log">Le journal</param>
    /// <returns>Le fichier associé</returns>
    public static string GetFile(this EnumLog log, EnumJournalDiagnostic journalDiagnostic)
    {
        switch (log)
        {
            // Retourne le chemin du journal erreur
            case EnumLog.LogError: return "LogError.txt";

            // Retourne le chemin du journal des diagnostiques
            case EnumLog.LogDiagnostics: return "LogDiagnostics" + (journalDiagnostic == EnumJournalDiagnostic.Default ? "" : "_" + journalDiagnostic) + ".txt";

            default:
                throw new ArgumentOutOfRangeException(nameof(log));
        }
    }

    /// <summary>
    ///     Permet d'écrire dans le journal indiqué (si activé)
    /// </summary>
    /// <param name="journalDiagnostic">Le journal des diagonstics</param>
    /// <param name="getMessage">Le message à écrire</param>
    public static void Ecrire(this EnumJournalDiagnostic journalDiagnostic, Func<string> getMessage)
    {
        Journal.EcrireDiagnostic( journalDiagnostic, getMessage);
    }
}
