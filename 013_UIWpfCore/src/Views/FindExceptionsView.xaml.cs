/*
 * Window that fits its size to its content, bounded by the work area of the screen it is on, and
 * centres itself there once loaded. A button click edits the loop operations list held by the view
 * model that is its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Shell;
using UI.WpfCore.ViewModels;
using UI.WpfCore.WindowSupport;
using Microsoft.Win32;
using Microsoft.Xaml.Behaviors.Core;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using System.Composition;
using Telerik.Windows.Controls;

namespace UI.WpfCore.Views
{
    [Export]
    public partial class FindExceptionsView: GarsaliaWindow
    {
        public FindExceptionsView():base(null)
        {
            InitializeComponent();
        }


        /// <summary>
        /// Removes the selected loop operation. With nothing selected, SelectedIndex is -1 and
        /// nothing is removed.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
             if (TheListBox.SelectedIndex < 0) return;
             ((FindExceptionsViewModel) DataContext).FindExceptions.OperationsWithinLoop.RemoveAt(TheListBox.SelectedIndex);
        }

        private void FindExceptionsView_OnLoaded(object sender, RoutedEventArgs e)
        {
            var t = WorkAreaForScreenContainingVisual(this);

            // Offers the content the work area less 10 in each direction, so DesiredSize reflects
            // the layout measured against nearly the whole screen.
            Measure(new Size(t.Width - 10, t.Height - 10));

            var w = DesiredSize.Width;
            var h = DesiredSize.Height;

            Width = w;
            Height = h;

            // Centres in the work area: with Top 0, height 1040 and a window height of 600, Top
            // becomes 0 + (1040 - 600) / 2 = 220.
            Top = t.Top + (t.Height - Height) / 2;
            Left = t.Left + (t.Width - Width) / 2;
        }
    }
}
