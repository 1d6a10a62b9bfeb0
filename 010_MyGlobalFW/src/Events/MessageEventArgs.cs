/*
 * Event data holding one text message; ConsoleHelper.NouvelleLigne raises it.
 */
namespace MyGlobal.FW.Events;

public sealed class MessageEventArgs(string message) : EventArgs
{
    public string Message { get; } = message;
}
