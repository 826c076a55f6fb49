/*
 * Fades a UI element out some time after a bound value changes. Each change of
 * ThisPropertyChangingTriggersFade calls StartAnimation, which sets Opacity to 1 and starts a
 * one-shot DispatcherTimer. When the timer ticks, OnTimerTick starts a DoubleAnimation from the
 * current opacity down to 0 that lasts VanishDelay. CompletedAnimation then sets Opacity to 0 so
 * the element stays hidden after the animation clock is removed. A change that arrives during a
 * fade clears _animation, so that fade can no longer hide the element, and the timer is started
 * again. For example, with TimeShownBeforeVanish 3 s and VanishDelay 1 s, the element shows fully
 * for about 3 s and then fades over 1 s.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace UI.WpfCore.Behaviors
{
    public class OpacityFadingBehavior : Behavior<UIElement>
    {
        #region Public Static Fields

        /// <summary>
        /// Interval of the one-shot timer before fading starts. It is read only when StartAnimation
        /// first creates the timer, so later changes do not reach an existing timer. It defaults to
        /// TimeSpan.Zero.
        /// </summary>
        public static readonly DependencyProperty TimeShownBeforeVanishProperty = DependencyProperty.Register(
            "TimeShownBeforeVanish", typeof(TimeSpan), typeof(OpacityFadingBehavior), new PropertyMetadata(default(TimeSpan)));

        /// <summary>
        /// Used as the Duration of the fade animation, read each time OnTimerTick begins a fade.
        /// Zero makes the fade finish at once.
        /// </summary>
        public static readonly DependencyProperty VanishDelayProperty = DependencyProperty.Register(
            "VanishDelay", typeof(TimeSpan), typeof(OpacityFadingBehavior), new PropertyMetadata(default(TimeSpan)));

        /// <summary>
        /// Only the change matters: any new value, whatever it is, restarts the show-then-fade
        /// cycle through PropertyChangedCallback.
        /// </summary>
        public static readonly DependencyProperty ThisPropertyChangingTriggersFadeProperty = DependencyProperty.Register(
            "ThisPropertyChangingTriggersFade", typeof(object), typeof(OpacityFadingBehavior), new PropertyMetadata(null, PropertyChangedCallback));

        #endregion Public Static Fields

        #region Private Instance Properties

        /// <summary>
        /// Returns AssociatedObject, which is null until the behavior is attached, so
        /// StartAnimation expects attachment before the trigger property changes.
        /// </summary>
        private UIElement TextBox
        {
            get
            {
                var opacityFadingBehavior = this;
                var textBox = opacityFadingBehavior.AssociatedObject;

                return textBox;
            }
        }

        #endregion Private Instance Properties

        #region Public Instance Properties

        public TimeSpan TimeShownBeforeVanish
        {
            get
            {
                var opacityFadingBehavior = this;
                var value = opacityFadingBehavior.GetValue(TimeShownBeforeVanishProperty);

                return (TimeSpan)value;
            }

            set
            {
                var opacityFadingBehavior = this;

                opacityFadingBehavior.SetValue(TimeShownBeforeVanishProperty, value);
            }
        }

        public TimeSpan VanishDelay
        {
            get
            {
                var opacityFadingBehavior = this;
                var value = opacityFadingBehavior.GetValue(VanishDelayProperty);

                return (TimeSpan)value;
            }

            set
            {
                var opacityFadingBehavior = this;

                opacityFadingBehavior.SetValue(VanishDelayProperty, value);
            }
        }

        #endregion Public Instance Properties

        #region Private Static Methods

        /// <summary>
        /// Runs on every change of the trigger property. It throws InvalidOperationException when
        /// the owner is not an OpacityFadingBehavior and otherwise restarts the cycle.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var opacityFadingBehavior = dependencyObject as OpacityFadingBehavior;

            if (!(dependencyObject is OpacityFadingBehavior))
            {
                throw new InvalidOperationException("Should have at least one of these behaviors attached.");
            }

            opacityFadingBehavior.StartAnimation();
        }

        #endregion Private Static Methods

        #region Public Instance Properties

        public object ThisPropertyChangingTriggersFade
        {
            get
            {
                var opacityFadingBehavior = this;
                var value = opacityFadingBehavior.GetValue(ThisPropertyChangingTriggersFadeProperty);

                return value;
            }

            set
            {
                var opacityFadingBehavior = this;

                opacityFadingBehavior.SetValue(ThisPropertyChangingTriggersFadeProperty, value);
            }
        }

        #endregion Public Instance Properties

        #region Private Instance Fields

        /// <summary>
        /// Created once per behavior and reused. Each tick stops it, so it fires once per
        /// StartAnimation.
        /// </summary>
        private DispatcherTimer _showTextTimer;

        /// <summary>
        /// The fade in progress, or null when there is none. Completion handlers compare against it
        /// to tell whether their fade is still the current one.
        /// </summary>
        private DoubleAnimation _animation;

        #endregion Private Instance Fields

        #region Public Instance Methods

        public void StartAnimation()
        {
            #region Remove timer and animation (if they have already started)

            // A fade is in progress. The field is cleared below so its completion cannot set Opacity
            // to 0 and clear the field. The fade is then recomposed with no begin time, and its end
            // restores full opacity.
            if (_animation != null)
            {
                _animation.Completed -= CompletedAnimation;
                _animation.BeginTime = null;
                _animation.Completed += (sender, args) =>
                {
                        TextBox.Opacity = 1;
                };
                // Compose hands off from the opacity currently shown instead of jumping, and with
                // BeginTime null the recomposed fade starts at once.
                TextBox.BeginAnimation(UIElement.OpacityProperty, _animation, HandoffBehavior.Compose);
                _animation = null;
            }

            #endregion

            #region Set Up showTextTimer

            if (_showTextTimer == null)
            {
                _showTextTimer = new DispatcherTimer { Interval = TimeShownBeforeVanish };
            }

            // OnTimerTick removes this subscription on each tick, so it is added again every time
            // a cycle starts.
            _showTextTimer.Tick += OnTimerTick;
            _showTextTimer.Start();

            #endregion

            // Sets the base value that shows whenever no animation holds Opacity.
            TextBox.Opacity = 1;
        }

        #endregion Public Instance Methods

        #region Private Instance Methods

        private void OnTimerTick(object sender, EventArgs e)
        {
            var dispatcherTimer = (DispatcherTimer)sender;
            // Unsubscribing and stopping make the timer one-shot; the next trigger change arms it
            // again.
            dispatcherTimer.Tick -= OnTimerTick;
            dispatcherTimer.Stop();

            var opacityFadingBehavior = this;
            // With no From, the fade starts at the opacity currently shown. FillBehavior.Stop
            // drops the animated value at the end and lets Opacity fall back to its base value of
            // 1, which is why CompletedAnimation sets 0 afterwards.
            var doubleAnimation = new DoubleAnimation
            {
                To = 0,
                Duration = VanishDelay,
                FillBehavior = FillBehavior.Stop
            };

            opacityFadingBehavior._animation = doubleAnimation;
            _animation.Completed += (s, args) =>
            {
                // Skips hiding when StartAnimation has cleared _animation or a later tick has
                // replaced it, so only the latest fade sets Opacity to 0.
                if (_animation == doubleAnimation)
                {
                    CompletedAnimation(s, args);
                }
            };
            // SnapshotAndReplace stops any running Opacity animation and starts this one from the
            // value currently shown.
            TextBox.BeginAnimation(UIElement.OpacityProperty, _animation, HandoffBehavior.SnapshotAndReplace);
        }

        private void CompletedAnimation(object sender, EventArgs e)
        {
            // A local value of 0 keeps the element hidden once the Stop fill behavior releases the
            // animated value.
            TextBox.Opacity = 0;
            _animation = null;
        }

        #endregion Private Instance Methods
    }
}
