/*
 * Sizes the window to its content, bounded by the work area of its screen, and centers it there
 * when it loads.
 */
using System.Composition;
using System.Windows;
using UI.WpfCore.WindowSupport;

namespace UI.Reporting.Wpf.Views
{
    [Export]
    public partial class ShowDrawingView : GarsaliaWindow
    {
        #region Constructors

        public ShowDrawingView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        private void ShowDrawingView_OnLoaded(object sender, RoutedEventArgs e)
        {
            var workingArea = GarsaliaWindow.WorkAreaForScreenContainingVisual(this);

            // Measuring against the work area less 10 on each side caps DesiredSize; for example,
            // a 1920 by 1040 area measures at 1910 by 1030.
            Measure(new Size(workingArea.Width - 10, workingArea.Height - 10));

            var fitWidth = DesiredSize.Width;

            var fitHeight = DesiredSize.Height;

            Width = fitWidth;
            Height = fitHeight;
            // Centering uses the size just set; a 600 tall window in a 1040 tall area starting at
            // 0 gets Top 220.
            Top = workingArea.Top + ((workingArea.Height - Height) / 2);
            Left = workingArea.Left + ((workingArea.Width - Width) / 2);
        }

        #endregion Methods
    }
}
