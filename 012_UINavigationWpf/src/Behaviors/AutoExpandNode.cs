/*
 * Expands a cubby view model once it has stayed the current one for a fixed delay. UpdateTimer
 * records the current node and restarts the single DispatcherTimer when the node changes. OnTick
 * expands the node only if the node the timer was started for is still current, then stops the
 * timer.
 */
using System;
using System.Windows.Threading;
using UI.BusinessLogic;

namespace UI.Navigation.Wpf.Behaviors
{
    public class AutoExpandNode
    {
        private CubbyViewModel _cubbyVmOnTimer;
        private CubbyViewModel _currentCubbyVm;
        private DispatcherTimer Timer;

        public CubbyViewModel CubbyVmOnTimer
        {
            get { return _cubbyVmOnTimer; }
            set { _cubbyVmOnTimer = value; }
        }
        public CubbyViewModel CurrentCubbyVm
        {
            get { return _currentCubbyVm; }
            set { _currentCubbyVm = value; }
        }

        /// <summary>
        /// desiredMilliSeconds becomes the tick interval; for example, 500 means a node must stay
        /// current for half a second before it expands.
        /// </summary>
        public AutoExpandNode(int desiredMilliSeconds)
        {
            Timer = new DispatcherTimer();

            Timer.Interval = new TimeSpan(0, 0, 0, 0, desiredMilliSeconds);
            Timer.Tick += OnTick;
        }

        private void OnTick(object sender, EventArgs eventArgs)
        {
            if (CubbyVmOnTimer != null
                && (CubbyVmOnTimer == CurrentCubbyVm))
            {
                CubbyVmOnTimer.IsExpanded = true;
                Timer.Stop();
            } 
        }

        public void UpdateTimer(CubbyViewModel cubbyVm)
        {
            CurrentCubbyVm = cubbyVm;
            // A different node restarts the countdown from zero. Passing null stops the timer but
            // leaves CubbyVmOnTimer unchanged.
            if (CurrentCubbyVm != CubbyVmOnTimer)
            {
                if (CurrentCubbyVm == null)
                {
                    Timer.Stop();
                    return;
                }

                Timer.Stop();
                CubbyVmOnTimer = CurrentCubbyVm;
                Timer.Start();
            }
            else
            {
                Timer.Start();
            }
        }
    }
}
