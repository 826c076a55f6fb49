/*
 * Window exported for composition whose code only builds its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Shell;
using UI.WpfCore.Controls;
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
    public partial class SPCAddEditSampleView : GarsaliaWindow
    {
        public SPCAddEditSampleView() : base(null)
        {
            // Builds the controls declared in markup; no other setup happens here.
            InitializeComponent();
        }
    }
}
