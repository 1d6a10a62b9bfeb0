using MyFile.Data.Helper;

namespace MyGlobal.FW.Helper;

public static partial class Journal
{
    /// <summary>
    /// Le nom du produit
    /// </summary>
    private static string? _LibelleProduit;

    /// <summary>
    /// Le journal
    /// </summary>
    private static string? _PathJournal;

    /// <summary>
    /// La version du produit
    /// </summary>
    private static string? _Version;

    /// <summary>
    /// Size cap passed to the file trimming: 2 * 1024 * 1024 = 2,097,152.
    /// </summary>
    private const int _NB_MEGA_OCTETS_FICHIER_JOURNAL = 2 * 1024 * 1024;
    
    /// <summary>
    /// Devrait écrire la version pour le log diagnostic du fichier ?  
    /// </summary>
    private static readonly bool _LogDiagnosticEcrireInfoVersion = true;

    /// <summary>
    /// Devrait écrire la version pour le journal d'erreur du fichier ?
    /// </summary>
    private static readonly bool _LogErreurEcrireInfoVersion = true;

    /// <summary>
    /// Shared by initialisation, writing and size handling so that concurrent writes never
    /// interleave within the same file.
    /// </summary>
    private static readonly object _ThisLock = new();

    /// <summary>
    ///     Initialisationdu journal
    /// </summary>
    /// <param name="libelleProduit">Le nom du produit</param>
    /// <param name="pathJournal">Le journal où écrire</param>
    /// <param name="version">La version du produit</param>
    public static void Initialiser(string libelleProduit, string pathJournal, string version)
    {
        lock (_ThisLock)
        {
            _LibelleProduit = libelleProduit;
            _PathJournal = pathJournal;
            _Version = version;
            
            //Active tous les diagnostics, sauf CallBackEtl
            foreach (EnumJournalDiagnostic diagnostics in Enum.GetValues(typeof(EnumJournalDiagnostic)))
            {
                // Default is skipped because it is already in the active list, and adding it again
                // would be a no-op anyway.
                if (diagnostics is EnumJournalDiagnostic.Default or EnumJournalDiagnostic.CallBackEtl) continue;
                ActiverTypeDiagnostic(diagnostics);
            }            
        }
    }
}
