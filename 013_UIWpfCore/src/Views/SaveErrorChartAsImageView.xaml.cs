/*
 * Window with no logic of its own: it is exported for composition, and its constructor passes null
 * to the GarsaliaWindow base before building the layout.
 */
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Shell;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.WpfCore.ViewModels;
using UI.WpfCore.WindowSupport;
using Microsoft.Win32;
using Microsoft.Xaml.Behaviors.Core;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using System.Composition;

namespace UI.WpfCore.Views
{
    [Export]
    public partial class SaveErrorChartAsImageView : GarsaliaWindow
    {
        /// <summary>
        /// InitializeComponent creates the markup-declared content and named elements; without it
        /// the window would show nothing.
        /// </summary>
        public SaveErrorChartAsImageView() : base(null)
        {
            InitializeComponent();
        }
    }
}
