using System.Diagnostics;
using System.IO;

namespace GARSALIA.Core
{
    /// <summary>
    /// Opens a file stream, retrying while the file is locked by someone else until a timeout passes.
    /// <see cref="Stream"/> is null when the file could not be opened in time.
    /// </summary>
    public sealed class SafeFileStreamWithRetry : IDisposable
    {
        private const int RetryDelayMs = 50;

        public SafeFileStreamWithRetry(string path, FileMode mode, FileAccess access, FileShare share, int timeoutMs)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    Stream = new FileStream(path, mode, access, share);
                    return;
                }
                catch (IOException e) when (e is not FileNotFoundException and not DirectoryNotFoundException && watch.ElapsedMilliseconds < timeoutMs)
                {
                    Thread.Sleep(RetryDelayMs);
                }
                catch (IOException)
                {
                    return;
                }
            }
        }

        public FileStream Stream { get; private set; }

        public void Dispose()
        {
            Stream?.Dispose();
            Stream = null;
        }
    }
}
