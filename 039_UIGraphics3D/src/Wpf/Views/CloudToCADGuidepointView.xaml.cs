/*
 * Code-behind for an exported dockable view holding three graphics panes. Its only logic beyond
 * loading markup is disposing those panes.
 */
using System.Composition;
using System.Windows;
using System.Windows.Media.Media3D;
using UI.Graphics3D.ViewModels;
using UI.WpfCore.Views;
using UI.Graphics3D.Views;
using UI.WpfCore;
using UI.Interfaces;

namespace UI.Graphics3D.Wpf.Views
{
    [Export]
    public partial class CloudToCADGuidepointView : DockableViewBase, UI.Interfaces.UI.IView
    {
        public CloudToCADGuidepointView() : base()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// All three panes are disposed in turn without null checks, so each must have been created
        /// by InitializeComponent.
        /// </summary>
        public void Dispose()
        {
            GraphicsPane1.Dispose();
            GraphicsPane2.Dispose();
            GraphicsPanePreview.Dispose();
        }
    }
}
