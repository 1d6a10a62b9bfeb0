namespace MyGlobal.FW.MyEnum;

/// <summary>
/// Boutons disponibles sur la boite de dialogue
/// </summary>
public enum EnumBoutonsDialog
{
    /// <summary>
    /// Ok is the zero value. The Autre variants go with the libelleAutre label passed through
    /// Prompt.
    /// </summary>
    Ok,
    OkCancel,
    OkAutre,
    YesNo,
    YesNoCancel,
    YesNoAutre,
    CancelAutre,
    OkAutreCancel
}
