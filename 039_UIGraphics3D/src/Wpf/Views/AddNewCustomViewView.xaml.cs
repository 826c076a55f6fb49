/*
 * Code-behind for an exported dialog window, built with a null base argument. It focuses its name
 * text box on construction and moves under the mouse cursor once loaded.
 */
using System.Windows;
using System.Composition;
using System.Windows.Controls;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.Graphics3D.ViewModels;
using UI.WpfCore;
using GARSALIA.Graphics;
using UI.WpfCore.WindowSupport;

namespace UI.Graphics3D.Wpf.Views
{
    [Export]
    public partial class AddNewCustomViewView : GarsaliaWindow
    {
        public AddNewCustomViewView() : base(null)
        {
            InitializeComponent();
            NameTextBox.Focus();
        }

        /// <summary>
        /// Positioning happens on Loaded, after the window has been created, rather than in the
        /// constructor.
        /// </summary>
        private void AddNewCustomViewView_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.PositionWindowUnderCursor();
        }
    }
}
