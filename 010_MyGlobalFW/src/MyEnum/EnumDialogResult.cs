namespace MyGlobal.FW.MyEnum;

/// <summary>
/// Résultat d'un CustomDialog
/// </summary>
public enum EnumDialogResult
{
    /// <summary>
    /// Ok is the zero value, so default(EnumDialogResult) reads as Ok, not Cancel.
    /// </summary>
    Ok,
    Cancel,
    Yes,
    No,
    Autre
}
