using System.Diagnostics;

namespace GARSALIA.Core
{
    /// <summary>
    /// Sleeps with millisecond accuracy: a coarse Thread.Sleep for most of the time, then spins to
    /// the deadline (Thread.Sleep alone may overshoot by a timer tick).
    /// </summary>
    public class ThreadSleeper
    {
        private const int SpinMarginMs = 16;

        public void Sleep(int milliseconds)
        {
            if (milliseconds <= 0)
            {
                return;
            }
            var watch = Stopwatch.StartNew();
            if (milliseconds > SpinMarginMs)
            {
                Thread.Sleep(milliseconds - SpinMarginMs);
            }
            var spin = new SpinWait();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                spin.SpinOnce(-1);
            }
        }
    }
}
