/*
 * Window that builds its XAML layout and, when loaded, moves itself relative to the mouse cursor.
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
using UI.Interfaces.Data;

namespace UI.WpfCore.Views
{
    [Export]
    public partial class MirrorCadModelsView : GarsaliaWindow
    {
        public MirrorCadModelsView():base(null)
        {
            InitializeComponent();
        }

        private void MirrorCadModelsView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Passes an offset of (0, 20) with centre and top alignment to
            // PositionWindowUnderCursor.
            this.PositionWindowUnderCursor(new Point(0,20),HorizontalAlignment.Center,VerticalAlignment.Top);
        }
    }
}
