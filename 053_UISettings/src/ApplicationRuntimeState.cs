/*
 * Holds process-wide runtime state in one shared instance built by the static constructor: startup
 * paths, an edit-mode flag whose change both notifies bindings and publishes an aggregator event,
 * a selection-mode permission flag, and the display scale read from GDI on each get.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using GARSALIA.Logging;
using Prism.Events;
using UI.Settings.Base;

namespace UI.Settings
{
    public class ApplicationRuntimeState : SettingsViewModelBase
    {
        static readonly ILogIt logger = LogItFactory.Instance.GetLogger("RuntimeState");

        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Runs once before the type is first used, so Instance is set before any caller reads it;
        /// the protected constructor keeps others from creating more.
        /// </summary>
        static ApplicationRuntimeState()
        {
            Instance = new ApplicationRuntimeState();
        }

        private bool _inComponentEdit;

        protected ApplicationRuntimeState()
        {
        }

        public static ApplicationRuntimeState Instance { get; }

        public string StartupFilePath { get; set; }
        public string StartupScriptPath { get; set; }

        public bool InComponentEdit
        {
            get => _inComponentEdit;
            set
            {
                if (_inComponentEdit == value) return;
                
                _inComponentEdit = value;
                RaisePropertyChanged();

                // Published after the property change, so bindings already show the new value; the
                // payload is always null, so subscribers must read InComponentEdit themselves.
                Aggregator.GetEvent<ComponentModeToggled>().Publish(null);
            }
        }

        private bool _canUserChangeSelectionMode = true;
        public bool CanUserChangeSelectionMode
        {
            get => _canUserChangeSelectionMode;
            set
            {
                if (_canUserChangeSelectionMode == value) return;

                _canUserChangeSelectionMode = value;
                RaisePropertyChanged();
            }
        }

        private enum DeviceCap
        {
            /// <summary>
            /// GDI index for logical pixels per inch along the screen height.
            /// </summary>
            LOGPIXELSY = 90
        }
                
        private double getScalingFactor()
        {
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr desktop = g.GetHdc();
                var LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.LOGPIXELSY);
                g.ReleaseHdc(desktop);

                // 96 pixels per inch is 100% scaling, so a reading of 144 gives 1.5.
                return LogicalScreenHeight / 96.0;
            }
        }

        public double DisplayScaleFactor
        {
            get
            {
                double dScale = 0.0;

                try
                {
                    dScale = getScalingFactor();
                }
                catch
                {
                    // Any exception while reading the device caps falls back to 1.0 instead of
                    // reaching the caller.
                    logger.Error("unable to get display scale factor, will use 1.0");
                    dScale = 1.0;
                }

                return dScale;
            }
        }


    }
}
