/*
 * Shows an error popup just above its target that closes itself FadeoutDelay seconds after
 * opening, fading its child out over the last second. Each opening stops the previous timers and
 * creates new ones, so timers from an earlier opening cannot close a later one. A mouse press
 * stops both timers and closes the popup at once.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UI.WpfCore.Controls
{
    public class GarsaliaErrorPopup : Popup
    {
        /// <summary>
        /// Seconds from opening until the popup closes itself; 0 turns automatic closing off.
        /// </summary>
        public static readonly DependencyProperty FadeoutDelayProperty =
            DependencyProperty.Register(nameof(FadeoutDelay), typeof(int), typeof(GarsaliaErrorPopup),
                new PropertyMetadata(2));

        private DispatcherTimer? fadeTimer;
        private DispatcherTimer? removeTimer;


        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]

        public int FadeoutDelay
        {
            get { return ((int)GetValue(FadeoutDelayProperty)); }
            set { SetValue(FadeoutDelayProperty, value); }
        }

        public GarsaliaErrorPopup()
        {
            Opened += OnOpened;
            MouseDown += OnMouseDown;
            Closed += OnClosed;
            Placement = PlacementMode.Top;
            AllowsTransparency = true;
        }

        private void OnClosed(object? sender, EventArgs eventArgs)
        {
        }

        private void OnMouseDown(object? sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            ResetTimers();

            //force it to be closed even if binding in complete broken
            IsOpen = false;
        }

        private void ResetTimers()
        {
            fadeTimer?.Stop();
            removeTimer?.Stop();
        }

        private void OnOpened(object? sender, EventArgs eventArgs)
        {
            // A child faded during an earlier opening is reset to fully opaque.
            var inner = Child as FrameworkElement;
            if (inner != null)
                inner.Opacity = 1;
            var height = (PlacementTarget as FrameworkElement)?.ActualHeight ?? 0;

            // With Placement Top, this extra offset lifts the popup by the target's height plus 2,
            // for example -22 for a 20-pixel-high target.
            VerticalOffset = height*-1 - 2;

            ResetTimers();

            if (FadeoutDelay == 0)
            {
                //turn off forced timeout
                return;
            }

            removeTimer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(FadeoutDelay)};

            // The fade starts one second before removal and lasts one second, so a delay of 3
            // fades from second 2 to second 3, while a delay of 1 gets no fade; FillBehavior.Stop
            // returns opacity to its base value when the animation ends.
            if (FadeoutDelay > 1 && inner != null)
            {
                fadeTimer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(FadeoutDelay - 1)};
                fadeTimer.Start();
                fadeTimer.Tick += (a, b) =>
                {
                    var da = new DoubleAnimation {From = 1, To = 0, Duration = new Duration(TimeSpan.FromSeconds(1)), FillBehavior = FillBehavior.Stop};
                    inner.BeginAnimation(OpacityProperty, da);
                    fadeTimer.Stop();
                };
            }

            removeTimer.Start();
            removeTimer.Tick += (a, b) =>
            {
                IsOpen = false;
                removeTimer.Stop();
            };
        }
    }
}
