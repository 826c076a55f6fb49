/*
 * Shows an instrument's state as a three-stop gradient light: each change to InstrumentStatus runs
 * ChangeStatus, which first clears any running animation and then either sets three fixed colors
 * or, for Measuring only, starts a pulsing animation. The stops Color1, Color2 and Color3 come
 * from the XAML part of the class, and the usingAnimation flag is the only record of whether
 * animations must be removed before the next state is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UI.Interfaces.InstrumentInterfaces;

namespace UI.WpfCore.Controls
{
    public partial class InstrumentStatusLight
    {
        public InstrumentStatusLight()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default value is Unknown, and it reaches the default branch of the switch, so the
        /// light stays transparent until a known state is set; the callback runs only when the
        /// value actually changes.
        /// </summary>
        public static readonly DependencyProperty InstrumentStatusProperty =
            DependencyProperty.Register(
                "InstrumentStatus",
                typeof(InstrumentState),
                typeof(InstrumentStatusLight),
                new PropertyMetadata(InstrumentState.Unknown, ChangeStatus));

        public InstrumentState InstrumentStatus
        {
            get { return (InstrumentState)GetValue(InstrumentStatusProperty); }
            set { SetValue(InstrumentStatusProperty, value); }
        }

        /// <summary>
        /// Set only by AnimateToMeasuring and cleared in ChangeStatus, so a later state knows it
        /// has to detach the animations.
        /// </summary>
        private bool usingAnimation = false;
        private ColorAnimation animation1;
        private ColorAnimation animation2;
        private ColorAnimation animation3;

        /// <summary>
        /// Static change callback for InstrumentStatus; light is the instance whose property
        /// changed, so state is already the new value.
        /// </summary>
        private static void ChangeStatus(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var light = sender as InstrumentStatusLight;
            var state = light.InstrumentStatus;

            // An animated value takes precedence over a locally set one, so while the Measuring
            // pulse runs, plain Color assignments below would not show; passing null to
            // BeginAnimation detaches the animation and lets them take effect.
            if (light.usingAnimation)
            {
                light.Color1.BeginAnimation(GradientStop.ColorProperty, null);
                light.animation1 = null;
                light.Color2.BeginAnimation(GradientStop.ColorProperty, null);
                light.animation3 = null;
                light.Color3.BeginAnimation(GradientStop.ColorProperty, null);
                light.animation3 = null;
                light.usingAnimation = false;
            }

            // States without their own case, including the Unknown default, fall to the default
            // branch and make all three stops transparent.
            switch (state)
            {
                case InstrumentState.Error:
                case InstrumentState.FatalError:
                    light.Color1.Color = System.Windows.Media.Color.FromRgb(225, 126, 45);
                    light.Color2.Color = System.Windows.Media.Color.FromRgb(250, 36, 36);
                    light.Color3.Color = System.Windows.Media.Color.FromRgb(125, 18, 18);
                    break;
                case InstrumentState.NotResponding:
                case InstrumentState.Parked:
                    light.Color1.Color = System.Windows.Media.Color.FromRgb(86, 113, 127);
                    light.Color2.Color = System.Windows.Media.Color.FromRgb(60, 121, 121);
                    light.Color3.Color = System.Windows.Media.Color.FromRgb(30, 60, 60);
                    break;
                case InstrumentState.Warning:
                    light.Color1.Color = System.Windows.Media.Color.FromRgb(225, 126, 45);
                    light.Color2.Color = System.Windows.Media.Color.FromRgb(250, 36, 36);
                    light.Color3.Color = System.Windows.Media.Color.FromRgb(125, 18, 18);
                    break;
                case InstrumentState.Wiring:
                    light.Color1.Color = System.Windows.Media.Color.FromRgb(255, 230, 45);
                    light.Color2.Color = System.Windows.Media.Color.FromRgb(250, 143, 36);
                    light.Color3.Color = System.Windows.Media.Color.FromRgb(125, 71, 18);
                    break;
                case InstrumentState.WarmingUp:
                    light.Color1.Color = System.Windows.Media.Color.FromRgb(209, 255, 45);
                    light.Color2.Color = System.Windows.Media.Color.FromRgb(250, 250, 36);
                    light.Color3.Color = System.Windows.Media.Color.FromRgb(125, 125, 18);
                    break;
                case InstrumentState.Measuring:
                    light.AnimateToMeasuring();
                    break;
                case InstrumentState.ConnectedOk:
                    light.Color1.Color = System.Windows.Media.Color.FromRgb(84, 178, 120);
                    light.Color2.Color = System.Windows.Media.Color.FromRgb(54, 122, 54);
                    light.Color3.Color = System.Windows.Media.Color.FromRgb(27, 61, 27);
                    break;
                default:
                    light.Color1.Color = System.Windows.Media.Colors.Transparent;
                    light.Color2.Color = System.Windows.Media.Colors.Transparent;
                    light.Color3.Color = System.Windows.Media.Colors.Transparent;
                    break;
            }
        }

        /// <summary>
        /// Each animation sets only a target color, so it starts from the stop's current color,
        /// reaches the target in 250 ms and plays back, giving a 500 ms pulse that repeats until
        /// ChangeStatus removes it.
        /// </summary>
        private void AnimateToMeasuring()
        {
            animation1 = new ColorAnimation(
            System.Windows.Media.Color.FromRgb(45, 225, 125),
            new Duration(new TimeSpan(0, 0, 0, 0, 250)));
            animation1.AutoReverse = true;
            animation1.RepeatBehavior = RepeatBehavior.Forever;

            animation2 = new ColorAnimation(
            System.Windows.Media.Color.FromRgb(36, 220, 36),
            new Duration(new TimeSpan(0, 0, 0, 0, 250)));
            animation2.AutoReverse = true;
            animation2.RepeatBehavior = RepeatBehavior.Forever;

            animation3 = new ColorAnimation(
            System.Windows.Media.Color.FromRgb(18, 125, 18),
            new Duration(new TimeSpan(0, 0, 0, 0, 250)));
            animation3.AutoReverse = true;
            animation3.RepeatBehavior = RepeatBehavior.Forever;

            // The flag is raised before the animations start, so the next state change always
            // detaches them.
            usingAnimation = true;

            Color1.BeginAnimation(GradientStop.ColorProperty, animation1);
            Color2.BeginAnimation(GradientStop.ColorProperty, animation2);
            Color3.BeginAnimation(GradientStop.ColorProperty, animation3);

        }
    }
}
