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

namespace UI.WpfCore.Views
{
    [Export]
    public partial class ShowScriptingCommandsView : GarsaliaWindow
    {
       
        /// <summary>
        /// A window is made for each request: a closed window cannot be shown again.
        /// </summary>
        public ShowScriptingCommandsView():base(null)
        {
            InitializeComponent();
        }
    }
}
