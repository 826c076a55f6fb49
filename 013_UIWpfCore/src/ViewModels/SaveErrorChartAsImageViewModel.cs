/*
 * Renders the error chart of a given fit into an image file. Width, height and font size are
 * edited through IntValue fields whose backing fields default to 500, 500 and 12. Save asks for a
 * file path and builds a new chart view bound to the fit details. It then lays the view out at the
 * chosen size, writes it in the format of the selected filter, reveals the file in Explorer and
 * closes the window.
 */
using System.Composition;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.DisplayProperties;
using UI.Localization;
using Prism.Commands;
using System.Windows.Input;
using Microsoft.Win32;
using UI.Reporting;
using System.Windows;
using System.IO;
using System.Diagnostics;
using UI.Reporting.Views;

namespace UI.WpfCore.ViewModels
{
    /// <summary>
    /// ViewModel for the window that saves the error chart as an image.
    /// </summary>
    [Export]
    public class SaveErrorChartAsImageViewModel : ViewBoss
    {
        /// <summary>
        /// The fit whose error chart is drawn; it is handed to the chart view model as
        /// FacadeHolder.
        /// </summary>
        private readonly IFitDetailsBindable _fitDetails;   
        public override string Title => PropertyStrings.Save_Image;

        private int _width = 500;
        private int _height = 500;
        private int _fontSize = 12;

        private IntValue _widthValue;
        private IntValue _heightValue;
        private IntValue _fontSizeValue;

        public SaveErrorChartAsImageViewModel(IFitDetailsBindable fitDetails) : base(new WindowParameters())
        {
            _fitDetails = fitDetails;
        }

        public IntValue WidthValue
        {
            get
            {
                // Built on first access. OnUserChanged copies each accepted value into _width,
                // which Save reads.
                _widthValue ??= new IntValue(() => Facade, () => Strings.Width)
                {
                    DataSource = () => _width,
                    OnUserChanged = ()=>
                    {
                        _width = _widthValue.BuildingValue;
                        return null;
                    }
                };
                return _widthValue;
            }
        }
        public IntValue HeightValue
        {
            get
            {
                _heightValue ??= new IntValue(() => Facade, () => Strings.Height)
                {
                    DataSource = () => _height,
                    OnUserChanged = () =>
                    {
                        _height = _heightValue.BuildingValue;
                        return null;
                    }
                };
                return _heightValue;
            }
        }

        public IntValue FontSizeValue
        {
            get
            {
                _fontSizeValue ??= new IntValue(() => Facade, () => Strings.FontSize)
                {
                    DataSource = () => _fontSize,
                    OnUserChanged = () =>
                    {
                        _fontSize = _fontSizeValue.BuildingValue;
                        return null;
                    },
                    MinValue = 1
                };
                return _fontSizeValue;
            }
        }

        public ICommand Save => new DelegateCommand((() =>
        {
            var dialog = new SaveFileDialog { DefaultExt = "png", Filter = "PNG (*.png) | *.png|JPG (*.jpg) |*.jpg|GIF (*.gif) |*.gif" };
                    dialog.OverwritePrompt = true;
                    dialog.AddExtension = true;
                    dialog.CheckPathExists = true;
                    var result = dialog.ShowDialog();  
                    // If the dialog is cancelled, the window stays open.
                    if (result != true)
                        return;

                    var ext = "PNG";
                    // FilterIndex is 1-based over the filter pairs: 1 is PNG, 2 is JPG and 3 is
                    // GIF, and any other value falls back to PNG.
                    switch (dialog.FilterIndex)
                    {
                        case (2):
                            ext = "JPG";
                            break;
                        case (3):
                            ext = "GIF";
                            break;
                        default:
                            ext = "PNG";
                            break;
                    }

                    // The view is never shown on screen, so Measure, Arrange and UpdateLayout give
                    // it a laid-out size before it is saved. For example, 800 by 600 is measured
                    // and arranged at 800 by 600.
                    var view = new ErrorSetChartView();
                    var viewModel = new ErrorSetChartViewModel();
                    viewModel.FacadeHolder = _fitDetails;
                    view.DataContext = viewModel;
                    view.ConfigureViewForReporting(_fontSize);
                    Size size = new Size(_width, _height);
                    view.Measure(size);
                    view.Arrange(new Rect(size));
                    view.UpdateLayout();
                    view.SaveAsImage(dialog.FileName, ext, _width, _height);
                    // Explorer is opened with the file selected only if the file exists after
                    // saving.
                    if (File.Exists(dialog.FileName))
                        Process.Start("explorer.exe", "/select, \"" + dialog.FileName + "\"");

                    ForceClose();
        }));


        public ICommand Cancel => new DelegateCommand(ForceClose);
    }
}
