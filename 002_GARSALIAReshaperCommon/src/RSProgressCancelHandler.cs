using System.Threading;
using RSHProgressDelegate = valradex.ProgressDelegate;

namespace GARSALIA.Reshaper.Common
{
    /// <summary>
    /// Advancing Reshaper operations (like load reports) can be deceiving because they can have several radically different 'workloads' that involve a progress delegate call. 
    /// For example, in early test code with cloud to part inspection, loading the feature recognition file called the progress delegate before and after
    /// a time-consuming and non-incrementing-from-zero-progress internal test, so when that was complete, the progress bar suddenly jumps to 80-90% and finishes quickly.
    /// Having the  handler address the increment control of the delegate method itself, rather than have operations being responsible for it, seems to be the best solution for this,
    /// since most users will want a straight %; whereas developers can pass a custom delegate.
    /// </summary>
    public class RSProgressCancelHandler
    {
        /// <summary>
        /// When set, this delegate replaces the built-in throttled trace and the token check
        /// entirely. Its return value becomes the cancel answer.
        /// </summary>
        public GARSALIA.Core.GeneralProgressDelegate ProgressDelegate;
        public CancellationToken LocalCancelToken { get; }
        private readonly double ProgressIncrement = 20;
        private double ProgressRefValue;
        private readonly bool ProgressPublish;
        private readonly string ProgressTitle = string.Empty;
        private static readonly Logging.ILogIt progressLogger = Logging.LogItFactory.Instance.GetLogger(nameof(RSProgressCancelHandler));

        /// <summary>
        /// increment is in the same units as the engine's step values. For example 20 gives traces
        /// at or after 0, 20, 40 and so on.
        /// </summary>
        public RSProgressCancelHandler(CancellationToken cancelToken, string title = "", double increment = 20, bool publish = false)
        {
            LocalCancelToken = cancelToken;
            ProgressIncrement = increment;
            ProgressPublish = publish;
            ProgressTitle = title;
            ProgressDelegate = null;
            ResetProgress();
        }

        public void ResetProgress()
        {
            ProgressRefValue = 0.0;
        }

        public RSHProgressDelegate GetThermometer()
        {
            return ProgressCallback;
        }

        private bool ProgressCallback(double iCurrentStep)
        {
            if (ProgressDelegate != null) 
            {
                return ProgressDelegate(iCurrentStep);
            } 
            else 
            {
                // The reference value grows by one increment per trace. A jump from 0 to 90 with
                // increment 20 gives a single trace and moves the reference only to 20, so the
                // next calls trace again.
                if (iCurrentStep >= ProgressRefValue)
                {
                    if (ProgressPublish)
                    {
                        string progressTrace = ProgressTitle + iCurrentStep.ToString();
                        progressLogger.Trace(progressTrace);
                    }
                    ProgressRefValue += ProgressIncrement;
                }

                // Returning true tells the engine to abort, and the engine then raises its escape
                // exception, which callers catch.
                if (LocalCancelToken.IsCancellationRequested)
                {
                    var cancelMsg = $"{ProgressTitle}   CANCELLING!!!!!!!";
                    progressLogger.Trace(cancelMsg);
                    return true;
                }
            }

            return false;
        }
    }
}
