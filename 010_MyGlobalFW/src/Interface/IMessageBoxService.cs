/*
 * Contract for the service that displays dialogs: message boxes with optional detail, call stack
 * and extra buttons, a message with a check box, one- or two-value text input, file and folder
 * pickers, and a list selection. Results come back as an EnumDialogResult or a bool, with entered
 * values through out parameters.
 */
using MyGlobal.FW.MyEnum;

namespace MyGlobal.FW.Interface;

/// <summary>
/// Interface du gestionnaire de fenêtres
/// </summary>
public interface IMessageBoxService
{
    /// <summary>
    /// Every argument is required here; the Prompt wrapper supplies the defaults.
    /// </summary>
    EnumDialogResult ShowMessage(string message, CustomDialogIcons icon, EnumBoutonsDialog boutons, string? caption, bool isTopmost, string? detail, bool isOuvrirDetail, bool isAvecPileAppel, string? pileAppel, string? libelleAutre);

    EnumDialogResult ShowMessageAvecMessageExplicite(string message, string messageExplicite, CustomDialogIcons icon, EnumBoutonsDialog boutons, bool isTopmost
        , string? caption = null, string? detail = null
        , bool isAvecPileAppel = false, string? pileAppel = null, string? libelleAutre = null, bool isCheckActiveAutre = false, string? libelleCheckAutre = null, string? libelleBoutonOk = null, bool isMessageEnGras = false, bool isMessageExpliciteEnGras = true
        , CustomDialogIcons? iconCentre = null, int? width = null);

    EnumDialogResult ShowMessageWithCheckBox(string message, CustomDialogIcons icon, ref bool checkBoxReturn, string messageCheckBox, bool isTopmost, EnumBoutonsDialog boutons, string? caption = null);

    /// <summary>
    /// validation, when given, receives the typed text and returns an IRetourAvecErreur.
    /// </summary>
    bool ShowInputDialog(string label, string caption, string valeurdefaut, out string valeursaisie, string? explication1 = null, Func<string, MyException.FW.Interface.IRetourAvecErreur>? validation = null);

    bool ShowInputDialog2Valeurs(string label, string caption, string valeurdefaut, out string valeursaisie, string valeurdefaut2, string label2, out string valeurSaisie2, string? explication1 = null, string? explication2 = null);

    /// <summary>
    /// repertoireInitial has no default here; Prompt passes an empty string.
    /// </summary>
    EnumDialogResult ShowSaveFileDialog(string titre, string nomFichier, string extension, string filter, bool isVerifierSiFichierExiste, out string filename, string repertoireInitial);

    EnumDialogResult ShowOpenFileDialog(string titre, string extension, string filter, bool isVerifierSiFichierExiste, out string filename, string repertoireInitial);

    EnumDialogResult ShowFolderBrowserDialog(string titre, out string repertoire, string repertoireInitial);

    EnumDialogResult ShowSelectionBox<T>(out T retour, string titre, string libelleSaisie, string libelleBoutonOk, int width, Func<T, string> getLibelle, T valeurParDefaut, params T[] values);

    void FermerFenetresSeondaires();
}
