/*
 * With one argument it builds EventArgs<T>; with two it builds EventArgsValue<T>, whose
 * constructor is internal.
 */
namespace MyGlobal.FW.Events;

public static class FabriqueEventArgs
{
    #region Methods

    public static EventArgs<T> Fabriquer<T>(T propriete) { return new(propriete); }

    public static EventArgsValue<T> Fabriquer<T>(T oldValue, T newValue) { return new(oldValue, newValue); }

    #endregion
}
