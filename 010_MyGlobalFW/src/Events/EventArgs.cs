/*
 * Event data holding one value of any type, set once at construction.
 */
namespace MyGlobal.FW.Events;

public sealed class EventArgs<T> : EventArgs
{
    public T Propriete { get; }

    public EventArgs(T arg) { Propriete = arg; }
}
