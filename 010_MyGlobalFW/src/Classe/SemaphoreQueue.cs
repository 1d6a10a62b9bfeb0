/*
 * Grants semaphore slots in arrival order. Each waiter enqueues its own completion source, and
 * each slot the inner semaphore hands out completes the oldest queued source. Callers therefore
 * resume first in, first out, whatever order the semaphore wakes its own waits in.
 */
using System.Collections.Concurrent;

namespace MyGlobal.FW.Classe;

/// <summary>
/// Semphare qui garantie qu'on va entrer en FIFO
/// </summary>
public sealed class SemaphoreQueue
{
    private readonly SemaphoreSlim _Semaphore;

    private readonly ConcurrentQueue<TaskCompletionSource<bool>> _Queue = new();

    public SemaphoreQueue(int initialCount)
    {
        _Semaphore = new SemaphoreSlim(initialCount);
    }

    public SemaphoreQueue(int initialCount, int maxCount)
    {
        _Semaphore = new SemaphoreSlim(initialCount, maxCount);
    }

    /// <summary>
    /// Blocks on the same queued task, so synchronous callers keep their place in the queue.
    /// </summary>
    public void Wait()
        => WaitAsync().Wait();

    public Task WaitAsync()
    {
        var newTaskCompletionSource = new TaskCompletionSource<bool>();

        _Queue.Enqueue(newTaskCompletionSource);

        _ = _Semaphore.WaitAsync().ContinueWith(_ =>
        {
            if (_Queue.TryDequeue(out var queuedTask))
                queuedTask.SetResult(true);
        });

        return newTaskCompletionSource.Task;
    }

    public void Release() => _Semaphore.Release();
}
