/*
 * Starts or stops a set of five storyboard resources, keyed "a" to "e", whenever
 * AnimationIsRunning changes. The property change callback passes the new boolean to
 * ToggleAnimation, which looks up each storyboard by key with FindResource and calls Begin or Stop
 * on it. The storyboards themselves are defined in the control's XAML. Because the callback runs
 * only on a change, the default of false never triggers a Stop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Interaction logic for MetroAnimation.xaml
    /// </summary>
    public partial class MetroAnimation : UserControl
    {
        public MetroAnimation()
        {
            this.InitializeComponent();
        }

        static void OnIsAnimationRunningChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ToggleAnimation(dependencyObject as MetroAnimation, (bool)dependencyPropertyChangedEventArgs.NewValue);
        }

        /// <summary>
        /// Does nothing when element is null. FindResource throws if a key cannot be resolved, so
        /// all five keys must exist in the control's resources.
        /// </summary>
        static void ToggleAnimation(MetroAnimation element, bool on)
        {
            if (element != null)
            {
                if (on)
                {
                    (element.FindResource("a") as Storyboard).Begin();
                    (element.FindResource("b") as Storyboard).Begin();
                    (element.FindResource("c") as Storyboard).Begin();
                    (element.FindResource("d") as Storyboard).Begin();
                    (element.FindResource("e") as Storyboard).Begin();
                }
                else
                {
                    (element.FindResource("a") as Storyboard).Stop();
                    (element.FindResource("b") as Storyboard).Stop();
                    (element.FindResource("c") as Storyboard).Stop();
                    (element.FindResource("d") as Storyboard).Stop();
                    (element.FindResource("e") as Storyboard).Stop();
                }


            }
        }

        public static readonly DependencyProperty AnimationIsRunningProperty =
            DependencyProperty.Register("AnimationIsRunning", typeof(bool),
            typeof(MetroAnimation), new PropertyMetadata(false, OnIsAnimationRunningChanged));

        public bool AnimationIsRunning
        {
            get { return (bool)GetValue(AnimationIsRunningProperty); }
            set { SetValue(AnimationIsRunningProperty, value); }
        }
    }
}
