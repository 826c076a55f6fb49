/*
 * Shows how long ago the last measurement was taken and keeps that figure current. Changes to
 * LastMeasuredTime, FirstMeasurementTime or UpdateTimerInterval all run one callback, which
 * rebuilds the tooltip from both times and restarts a repeating timer. On every tick the timer
 * posts SetMinutesElapsed to the dispatcher, which stores the time since LastMeasuredTime in
 * MinutesElapsed, or null when no measurement exists. The timer runs only once UpdateTimerInterval
 * is positive.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UI.BusinessLogic.Helpers;
using UI.Injection;
using UI.Localization;
using Timer = System.Timers.Timer;

namespace UI.WpfCore.Controls
{
    public partial class LastCheckStopWatchControl
    {
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread rather than the UI thread,
        /// which is why Timer_Tick does not touch dependency properties itself.
        /// </summary>
        private Timer timer = new Timer { AutoReset = true };

        public LastCheckStopWatchControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ShowDropshadowProperty =
            DependencyProperty.Register("ShowDropshadow", typeof(bool), typeof(LastCheckStopWatchControl), new PropertyMetadata(false));

        /// <summary>
        /// Interval in milliseconds, since it is passed straight to Timer.Interval; the default of
        /// 0 leaves the timer stopped.
        /// </summary>
        public static readonly DependencyProperty UpdateTimerIntervalProperty =
            DependencyProperty.Register("UpdateTimerInterval", typeof(double), typeof(LastCheckStopWatchControl), new PropertyMetadata(0.0, LastMeasuredTimePropertyChanged));

        public static readonly DependencyProperty LastMeasuredTimeProperty =
            DependencyProperty.Register("LastMeasuredTime", typeof(DateTime?), typeof(LastCheckStopWatchControl), new PropertyMetadata(null, LastMeasuredTimePropertyChanged));

        public static readonly DependencyProperty FirstMeasurementTimeProperty =
            DependencyProperty.Register("FirstMeasurementTime", typeof(DateTime?), typeof(LastCheckStopWatchControl), new PropertyMetadata(null, LastMeasuredTimePropertyChanged));

        /// <summary>
        /// Holds a TimeSpan, not a count of minutes, or null when LastMeasuredTime has no value.
        /// </summary>
        public static readonly DependencyProperty MinutesElapsedProperty =
            DependencyProperty.Register("MinutesElapsed", typeof(TimeSpan?), typeof(LastCheckStopWatchControl), new PropertyMetadata(null));

        public static readonly DependencyProperty MeasurementsTooltipProperty =
            DependencyProperty.Register("MeasurementsTooltip", typeof(string), typeof(LastCheckStopWatchControl), new PropertyMetadata(null));

        public bool ShowDropshadow
        {
            get { return (bool)GetValue(ShowDropshadowProperty); }
            set { SetValue(ShowDropshadowProperty, value); }
        }

        public double UpdateTimerInterval
        {
            get { return (double)GetValue(UpdateTimerIntervalProperty); }
            set { SetValue(UpdateTimerIntervalProperty, value); }
        }

        public DateTime? LastMeasuredTime
        {
            get { return (DateTime?)GetValue(LastMeasuredTimeProperty); }
            set { SetValue(LastMeasuredTimeProperty, value); }
        }

        public DateTime? FirstMeasurementTime
        {
            get { return (DateTime?)GetValue(FirstMeasurementTimeProperty); }
            set { SetValue(FirstMeasurementTimeProperty, value); }
        }

        public TimeSpan? MinutesElapsed
        {
            get { return (TimeSpan?)GetValue(MinutesElapsedProperty); }
            set { SetValue(MinutesElapsedProperty, value); }
        }

        public string MeasurementsTooltip
        {
            get { return (string)GetValue(MeasurementsTooltipProperty); }
            set { SetValue(MeasurementsTooltipProperty, value); }
        }
        
        /// <summary>
        /// A single callback serves all three time-related properties, so changing any one of them
        /// rebuilds the tooltip and restarts the timer.
        /// </summary>
        private static void LastMeasuredTimePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as LastCheckStopWatchControl;

            if (dependencyObject as LastCheckStopWatchControl == null)
                throw new InvalidOperationException("This should not happen.. Not attached to the right UserControl?");

            control.SetUpTimer();
            control.SetupTooltip();
        }

        private void SetupTooltip()
        {
            var first = string.Format(Strings.First_Measurement___0_,
                StringConverterHelper.GetMeasurementTime(FirstMeasurementTime));
            var last = string.Format(Strings.Last_Measurement___0_,
                StringConverterHelper.GetMeasurementTime(LastMeasuredTime));

            MeasurementsTooltip = first + Environment.NewLine + last;
        }

        /// <summary>
        /// Stops the timer before changing its interval, then updates the value once right away so
        /// the display does not wait a full interval for the first tick.
        /// </summary>
        public void SetUpTimer()
        {
            // The lock serializes setup calls on the shared timer.
            lock (timer)
            {
                if (UpdateTimerInterval > 0)
                {
                    timer.Stop();
                    timer.AutoReset = true;
                    timer.Interval = UpdateTimerInterval;
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however many times setup runs; otherwise every property change would add one
                    // more handler per tick.
                    timer.Elapsed -= Timer_Tick;
                    timer.Elapsed += Timer_Tick;

                    SetMinutesElapsed();

                    timer.Start();
                }
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Dependency properties may only be set on the UI thread, so the update is posted
            // through the IDispatcher from the container instead of running on the timer thread.
            IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() =>
            {
                SetMinutesElapsed();
            });
        }

        private void SetMinutesElapsed()
        {
            if (!LastMeasuredTime.HasValue)
            {
                MinutesElapsed = null;
                return;
            }
            // The result is negative if LastMeasuredTime lies in the future.
            var now = DateTime.Now;
            MinutesElapsed = now.Subtract(LastMeasuredTime.Value);
        }
    }
}
