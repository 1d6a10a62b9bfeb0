/*
 * Icon choices for dialogs; None is the enum's default value.
 */
namespace MyGlobal.FW.MyEnum;

public enum CustomDialogIcons
{
    None,
    Information,
    Question,
    Erreur,
    Warning,
    Check
}
