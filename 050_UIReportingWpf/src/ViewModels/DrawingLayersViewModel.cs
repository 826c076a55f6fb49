/*
 * Holds the state of the drawing layers pane: a localized title, a settable selection manager and
 * the drawing window view model. Replacing the drawing window view model raises a change
 * notification so bindings pick up the new window.
 */
using System.Windows;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Reporting.Wpf.Helpers;

namespace UI.Reporting.Wpf.ViewModels;

public class DrawingLayersViewModel : ViewModelBase
{
    private DrawingWindowViewModel _drawingWindowViewModel;

    public DrawingLayersViewModel() : base(true, true, true, true, null)
    {
    }

    public string PaneTitle => Strings.Layers;

    public DrawingSelectionManager SelectionManager { get; set; }

    public DrawingWindowViewModel DrawingWindowViewModel
    {
        get => _drawingWindowViewModel;
        set
        {
            _drawingWindowViewModel = value; RaisePropertyChanged();
        }
    }
}
