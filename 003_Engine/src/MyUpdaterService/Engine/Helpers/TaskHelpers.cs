namespace MyUpdaterService.Engine.Helpers;

public static class TaskHelpers
{
    /// <summary>
    /// Se termine normalement (sans exception) quand le jeton est annulé.
    /// </summary>
    public static Task WaitUntilCancelled(CancellationToken token)
    {
        var attente = new TaskCompletionSource();
        token.Register(() => attente.TrySetResult());
        return attente.Task;
    }
}
