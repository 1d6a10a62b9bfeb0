/*
 * Shows dialog boxes for views created outside dependency injection. Every Show method forwards to
 * one shared IMessageBoxService, so Initialiser must run before any of them, and IsInitialised
 * lets callers check first. The short helpers fix the icon and buttons for ShowMessage.
 * ShowRetourAvecErreur turns an error return into a title, an icon and a message before calling
 * the service.
 */
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW.Interface;
using MyGlobal.FW.MyEnum;
using MyTranslation.FW;

namespace MyGlobal.FW.Classe;

public static class Prompt
{
    /// <summary>
    /// Null until Initialiser runs. The members dereference it with the null-forgiving operator, so
    /// a call made before initialisation throws a NullReferenceException.
    /// </summary>
    private static IMessageBoxService? _MessageBoxService;

    /// <summary>
    /// Initialise un service de type IMessageboxService pour les vues initialisés en dehors de l'injection de dépendance
    /// </summary>
    /// <param name="messageboxservice"></param>
    public static void Initialiser(IMessageBoxService messageboxservice)
    {
        // Each call replaces the previous service, so the last one registered serves every later
        // dialog.
        _MessageBoxService = messageboxservice;
    }

    /// <summary>
    /// Vrai si l'objet ecranmanager a été initialisé
    /// </summary>
    public static bool IsInitialised()
    {
        return (_MessageBoxService != null);
    }

    /// <summary>
    /// The service takes isTopmost right after caption, so the arguments are reordered here.
    /// </summary>
    public static EnumDialogResult ShowMessage(string message, CustomDialogIcons icon, EnumBoutonsDialog boutons
        , string? caption = null, string? detail = null, bool isOuvrirDetail = false
        , bool hasPileAppel = false, string? pileAppel = null, string? libelleAutre = null, bool isTopmost = false)
    => _MessageBoxService!.ShowMessage(message, icon, boutons, caption, isTopmost, detail, isOuvrirDetail, hasPileAppel, pileAppel, libelleAutre);

    public static EnumDialogResult ShowQuestion(string message, string? caption = null)
    => ShowMessage(message, CustomDialogIcons.Question, EnumBoutonsDialog.YesNo, caption);

    /// <summary>
    /// The result is discarded because Ok is the only button; ShowWarning works the same way.
    /// </summary>
    public static void ShowInformation(string message)
    => ShowMessage(message, CustomDialogIcons.Information, EnumBoutonsDialog.Ok);

    public static void ShowWarning(string message)
    => ShowMessage(message, CustomDialogIcons.Warning, EnumBoutonsDialog.Ok);

    public static EnumDialogResult ShowMessageAvecMessageExplicite(string message, string messageExplicite, CustomDialogIcons icon, EnumBoutonsDialog boutons
        , string? caption = null, string? detail = null
        , bool hasPileAppel = false, string? pileAppel = null, string? libelleAutre = null, bool isCheckActiveAutre = false, string? libelleCheckAutre = null, string? libelleBoutonOk = null, bool isTopmost = false, bool isMessageEnGras = false, bool isMessageExpliciteEnGras = true
        , CustomDialogIcons? iconCentre = null, int? width = null)
    => _MessageBoxService!.ShowMessageAvecMessageExplicite(message, messageExplicite, icon, boutons, isTopmost, caption, detail, hasPileAppel, pileAppel, libelleAutre, isCheckActiveAutre, libelleCheckAutre, libelleBoutonOk, isMessageEnGras, isMessageExpliciteEnGras, iconCentre, width);

    /// <summary>
    /// Example: IsException false with MessageErreur "Fichier absent" gives the warning title and
    /// icon with that text. IsException true with an empty message gives the incident title, the
    /// error icon and the incident text.
    /// </summary>
    public static EnumDialogResult ShowRetourAvecErreur(IRetourAvecErreur retour, string title = "")
    {
        string titre;
        CustomDialogIcons icon;

        // An empty message counts as an error, so a cancelled return without a message still gets
        // the error icon.
        bool isErreur = retour.IsException || string.IsNullOrEmpty(retour.MessageErreur);

        if (isErreur)
        {
            titre = Traduction.rs_IncidentSurvenu;
            icon = CustomDialogIcons.Erreur;
        }
        else
        {
            titre = Traduction.rs_Avertissement;
            icon = CustomDialogIcons.Warning;
        }

        //Si un titre est specifié, on l'utilise à la place du titre par défaut
        if (!string.IsNullOrEmpty(title)) titre = title;

        string mess = "";

        // Fallback order: the return's own message, then the cancelled text if the work was
        // cancelled, then the generic incident text.
        if (!string.IsNullOrEmpty(retour.MessageErreur))
            mess = retour.MessageErreur;
        else if (retour.IsAnnuled)
            mess = Traduction.rs_TraitementAnnuled;
        else
            mess = Traduction.rs_IncidentSurvenu;

        // The dialog is always topmost, offers only Ok and keeps the detail pane closed. The call
        // stack is shown only for exception returns, and the detail is trimmed.
        return _MessageBoxService!.ShowMessage(mess, icon, EnumBoutonsDialog.Ok, titre, true, retour.DetailErreur?.Trim(), false, retour.IsException, retour.PileAppel, null);
    }

    /// <summary>
    /// Rebuilds the return as a RetourAvecErreur from its message and detail, then reuses the same
    /// presentation.
    /// </summary>
    public static void ShowRetourAvecErreurEtWarning(RetourAvecErreurEtWarning retour)
        => ShowRetourAvecErreur(new RetourAvecErreur(false, retour.Message, retour.Detail));

    public static void ShowException(Exception ex, bool isAvecPileAppel, string? message = null)
        => ShowRetourAvecErreur(new RetourAvecErreur(ex, isAvecPileAppel, message));

    /// <summary>
    /// checkBoxReturn is passed by reference, so the service can read the initial check state and
    /// write back the final one.
    /// </summary>
    public static EnumDialogResult ShowMessageWithCheckBox(string message, CustomDialogIcons icon, ref bool checkBoxReturn, string messageCheckBox, EnumBoutonsDialog boutons, string? caption = null, bool isTopmost = false)
        => _MessageBoxService!.ShowMessageWithCheckBox(message, icon, ref checkBoxReturn, messageCheckBox, isTopmost, boutons, caption);


    /// <summary>
    /// rs_Saisir
    /// rs_Caption
    /// </summary>
    /// <param name="label"></param>
    /// <param name="caption"></param>
    /// <param name="valeurdefaut"></param>
    /// <param name="valeursaisie"></param>
    /// <param name="explication"></param>
    /// <returns></returns>
    public static bool ShowInputDialog(string label, string caption, string valeurdefaut, out string valeursaisie, string? explication = null, Func<string, IRetourAvecErreur>? validation = null)
        => _MessageBoxService!.ShowInputDialog(label, caption, valeurdefaut, out valeursaisie, explication, validation);

    public static bool ShowInputDialog2Valeurs(string label, string caption, string valeurdefaut, out string valeursaisie, string valeurdefaut2, string label2, out string valeurSaisie2, string? explication1 = null, string? explication2 = null)
        => _MessageBoxService!.ShowInputDialog2Valeurs(label, caption, valeurdefaut, out valeursaisie, valeurdefaut2, label2, out valeurSaisie2, explication1, explication2);

    /// <summary>
    /// The pickers return the chosen path through an out parameter; an empty repertoireInitial is
    /// passed on unchanged.
    /// </summary>
    public static EnumDialogResult ShowSaveFileDialog(string titre, string nomFichier, string extension, string filter, bool isVerifierSiFichierExiste, out string filename, string repertoireInitial = "")
        => _MessageBoxService!.ShowSaveFileDialog(titre, nomFichier, extension, filter, isVerifierSiFichierExiste, out filename, repertoireInitial);

    public static EnumDialogResult ShowOpenFileDialog(string titre, string extension, string filter, bool isVerifierSiFichierExiste, out string filename, string repertoireInitial = "")
        => _MessageBoxService!.ShowOpenFileDialog(titre, extension, filter, isVerifierSiFichierExiste, out filename, repertoireInitial);

    public static EnumDialogResult ShowFolderBrowserDialog(string titre, out string repertoire, string repertoireInitial = "")
        => _MessageBoxService!.ShowFolderBrowserDialog(titre, out repertoire, repertoireInitial);

    /// <summary>
    /// getLibelle gives the text shown for each choice; the chosen item comes back through retour.
    /// </summary>
    public static EnumDialogResult ShowSelectionBox<T>(
        out T retour,
        string titre,
        string libelleSaisie,
        string libelleBoutonOk,
        int width,
        Func<T, string> getLibelle,
        T valeurParDefaut,
        params T[] values)
        => _MessageBoxService!.ShowSelectionBox<T>(out retour, titre, libelleSaisie, libelleBoutonOk, width, getLibelle, valeurParDefaut, values);

    /// <summary>
    /// Ferme les fenêtres secondaires lors de la fermeture de la fenêtre mère
    /// </summary>
    public static void FermerFenetresSeondaires()
        => _MessageBoxService!.FermerFenetresSeondaires();

}
