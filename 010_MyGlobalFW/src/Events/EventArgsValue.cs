/*
 * Event data pairing an old and a new value; only code in this assembly can construct it.
 */
namespace MyGlobal.FW.Events;

public sealed class EventArgsValue<T> : EventArgs
{
    internal EventArgsValue(T oldValue, T newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public T OldValue { get; }
    public T NewValue { get; }
}
