/*
 * Draws a circular progress ring whose arc follows Percentage. A Percentage change caps values
 * above 100 and turns the value into Angle in degrees (Percentage*360/100). The Angle or Radius
 * change callback then redraws the arc, the path and border sizes and the threshold marker through
 * RenderArc. StrokeThickness, SegmentColor and LargeDisplay callbacks only push their value onto
 * the path or the control size. Dependency property callbacks fire only when a value actually
 * changes, so default values are never applied through them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Interaction logic for GarsaliaCircleProgressBar.xaml
    /// </summary>
    public partial class GarsaliaCircleProgressBar : UserControl
    {
        /// <summary>
        /// Looked up once for the whole type from application resources; it is null when the key is
        /// missing or the resource is not a Brush, and it serves as SegmentColor's default.
        /// </summary>
        private static readonly Brush? _defaultInnerBrush = Application.Current.TryFindResource("AccentReversedGradient") as Brush;

        #region Dependency Properties

        public static readonly DependencyProperty LargeDisplayProperty =
            DependencyProperty.Register("LargeDisplay", typeof (bool), typeof (GarsaliaCircleProgressBar),
                new PropertyMetadata(true, AdjustDisplaySize));

        public static readonly DependencyProperty PercentageProperty =
            DependencyProperty.Register("Percentage", typeof (double), typeof (GarsaliaCircleProgressBar),
                new PropertyMetadata(0.0, OnPercentageChanged));

        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof (int), typeof (GarsaliaCircleProgressBar),
                new PropertyMetadata(10, OnThicknessChanged));

        public static readonly DependencyProperty SegmentColorProperty =
            DependencyProperty.Register("SegmentColor", typeof (Brush), typeof (GarsaliaCircleProgressBar),
                new PropertyMetadata(_defaultInnerBrush, OnColorChanged));

        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof (int), typeof (GarsaliaCircleProgressBar),
                new PropertyMetadata(25, OnPropertyChanged));

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof (double), typeof (GarsaliaCircleProgressBar),
                new PropertyMetadata((double) 0, OnPropertyChanged));

        #endregion

        public GarsaliaCircleProgressBar()
        {
            InitializeComponent();
            // Percentage still holds its default 0 here, so Angle stays 0 and no change callback
            // fires; RenderArc is called directly to draw the initial state.
            Angle = Percentage*360/100;
            RenderArc();
        }

        public int Radius
        {
            get { return ((int) GetValue(RadiusProperty)); }
            set { SetValue(RadiusProperty, value); }
        }

        public Brush SegmentColor
        {
            get { return (Brush) GetValue(SegmentColorProperty); }
            set { SetValue(SegmentColorProperty, value); }
        }

        public int StrokeThickness
        {
            get { return (int) GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        public double Percentage
        {
            get { return (double) GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }

        public double Angle
        {
            get { return (double) GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public bool LargeDisplay
        {
            get { return (bool) GetValue(LargeDisplayProperty); }
            set { SetValue(LargeDisplayProperty, value); }
        }

        private static void AdjustDisplaySize(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is not GarsaliaCircleProgressBar circleProgressBar)
            {
                return;
            }

            circleProgressBar.SetDisplaySize();
        }

        private static void OnColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is not GarsaliaCircleProgressBar circleProgressBar)
            {
                return;
            }

            circleProgressBar.SetColor((Brush) args.NewValue);
        }

        private static void OnThicknessChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is not GarsaliaCircleProgressBar circleProgressBar)
            {
                return;
            }

            circleProgressBar.SetTick((int) args.NewValue);
        }

        private static void OnPercentageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is not GarsaliaCircleProgressBar circleProgressBar)
            {
                return;
            }

            // Only values above 100 are capped, and negative values pass through unchanged;
            // SetCurrentValue keeps any binding in place and re-enters this callback with 100.
            if (circleProgressBar.Percentage > 100)
            {
                circleProgressBar.SetCurrentValue(PercentageProperty, 100.0);
            }

            // Example: 25 percent gives 25*360/100 = 90 degrees, and the Angle change triggers
            // OnPropertyChanged and so RenderArc.
            circleProgressBar.Angle = circleProgressBar.Percentage*360/100;
        }

        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is not GarsaliaCircleProgressBar bar)
            {
                return;
            }

            bar.RenderArc();
        }

        #region Helper methods

        public void SetDisplaySize()
        {
            if (LargeDisplay)
            {
                Height = 52;
                Width = 52;
            }
            else
            {
                Height = 24;
                Width = 24;
            }
        }

        public void SetTick(int n)
        {
            // Only the stroke width changes here; the sizes that RenderArc derives from
            // StrokeThickness are recomputed on the next Radius or Angle change.
            PathRoot.StrokeThickness = n;
        }

        public void SetColor(Brush n)
        {
            PathRoot.Stroke = n;
        }

        public void RenderArc()
        {
            // The arc starts at the top centre of the 2R square, (Radius, 0).
            // ComputeCartesianCoordinate returns a point relative to the circle centre, so Radius
            // is added to both coordinates; with Radius 25 and Angle 90, (25, 0) becomes (50, 25).
            var startPoint = new Point(Radius, 0);
            var endPoint = ComputeCartesianCoordinate(Angle, Radius);
            endPoint.X += Radius;
            endPoint.Y += Radius;

            // Example: Radius 25 and StrokeThickness 10 give a 60 by 60 path and a 62 by 62
            // border, with the path shifted 10 right and 10 down by the margin.
            PathRoot.Width = Radius*2 + StrokeThickness;
            PathRoot.Height = Radius*2 + StrokeThickness;

            PathRoot.Margin = new Thickness(StrokeThickness, StrokeThickness, 0, 0);

            TheBorder.Width = Radius*2 + StrokeThickness + 2;
            TheBorder.Height = Radius*2 + StrokeThickness + 2;

            // Past 180 degrees the end point must be reached along the longer of the two possible
            // arcs, otherwise the short side would be drawn.
            var largeArc = Angle > 180.0;
            var arcSize = new Size(Radius, Radius);

            PathFigure.StartPoint = startPoint;

            // At Angle 0 or 360 the end coincides with the start once floating error is rounded
            // away, and an arc with equal end points draws nothing; the 0.01 nudge yields a
            // near-full ring at 360 and a near-empty one at 0.
            if (startPoint.X == Math.Round(endPoint.X) && startPoint.Y == Math.Round(endPoint.Y))
            {
                endPoint.X -= 0.01;
            }

            ArcSegment.Point = endPoint;
            ArcSegment.Size = arcSize;
            ArcSegment.IsLargeArc = largeArc;

            // The translation is applied before the rotation, so the marker is offset first and
            // then turned about the origin by Angle plus 45 degrees.
            TransformGroup transG = new TransformGroup();
            transG.Children.Add(new TranslateTransform(-18, -18));
            transG.Children.Add(new RotateTransform(Angle + 45));

            Threshold.RenderTransform = transG;

            // The marker is shown only for a partly filled ring, strictly between 0 and 100
            // percent.
            if (Percentage <= 0 || Percentage >= 100)
            {
                Threshold.Visibility = Visibility.Collapsed;
            }
            else
            {
                Threshold.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Subtracting 90 degrees puts angle 0 at the top: with screen Y pointing down, angle 0
        /// gives (0, -radius) and angle 90 gives (radius, 0).
        /// </summary>
        private static Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radian.
            var angleRad = (Math.PI/180.0)*(angle - (90)); // here angle is angle - 90

            var x = (radius*Math.Cos(angleRad));
            var y = (radius*Math.Sin(angleRad));

            return new Point(x, y);
        }

        #endregion
    }
}
