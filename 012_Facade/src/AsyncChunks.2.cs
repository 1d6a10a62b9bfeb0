/*
 * Streams the contents of a Stream as byte-array chunks of at most 131072 bytes, ending at end of
 * stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

internal static partial class AsyncChunks
{
    internal static async IAsyncEnumerable<byte[]> ReadChunksAsync(Stream stream)
    {
        var buffer = new byte[131072];
        while (true)
        {
            // Each read gets its own fresh 10-second cancellation timeout.
            using var cts = new CancellationTokenSource(10000);
            var read = await stream.ReadAsync(buffer, cts.Token);
            if (read == 0)
                break;

            // Copies only the bytes just read, because the next read overwrites the shared buffer.
            yield return buffer.Take(read).ToArray();
        }
    }
}
