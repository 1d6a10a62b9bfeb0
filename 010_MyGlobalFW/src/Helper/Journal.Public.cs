namespace MyGlobal.FW.Helper;

public static partial class Journal
{
    /// <summary>
    /// Le format de l'horodate pour l'archivage des journaux
    /// </summary>
    private const string _HORODATE_FORMAT = "yyyy-MM-dd";
}
