/*
 * Dialog view model for choosing a length unit: the selector edits a DisplayFormatter built over
 * the current ApplicationSettings, and SelectedUnitType reads the choice back from it. WasCanceled
 * starts true and only OnAccept clears it before closing, so any other way of closing reports a
 * cancel.
 */
using System.Composition;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels.Dialog.SettingsProfiles;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels.Dialog;

/// <summary>
/// A length dialog box to select length units
/// </summary>
[Export(typeof(ISelectLengthUnitsDialog))]
public class SelectLengthUnitsDialogViewModel : ViewBoss, ISelectLengthUnitsDialog
{
    /// <inheritdoc />
    public bool WasCanceled { get;  private set; } = true;
    
    /// <summary>
    /// Shared by the selector, which writes the chosen unit into it, and by SelectedUnitType, which
    /// reads it back.
    /// </summary>
    private readonly DisplayFormatter _defaultDisplayFormatter;

    private string _title;

    /// <summary>
    /// Ctor
    /// </summary>
    public SelectLengthUnitsDialogViewModel() : base(new WindowParameters(null, showClose: true),
        allowProfileEdit: true, enablePlaceholderTitle: true, 
        useAssociatedViewModelTitle: true, showErrors: true)
    {

        _defaultDisplayFormatter = new DisplayFormatter(OverwriteSettingsProfile<ApplicationSettings>.Instance);
        LengthUnitSelector = UnitsOptionsViewModel.CreateLengthUnitsSelector(_defaultDisplayFormatter);
    }

    [Refreshable]
    public SelectableValue<UnitType> LengthUnitSelector { get; }

    /// <summary>
    /// Command for the OK button
    /// </summary>
    public AsyncDelegateCommand OnAccept => new(async _ =>
    {
        // Cleared before ForceClose so code waiting on the close sees the accepted result.
        WasCanceled = false;
        ForceClose();
    });

    /// <inheritdoc />
    public override string Title => _title;

    /// <inheritdoc />
    public void SetTitle(string selectUnitsTitle)
    {
        _title = selectUnitsTitle;
        // Title is computed from _title, so bindings only pick up the new text after this
        // notification.
        RaisePropertyChanged(nameof(Title));
    }

    /// <inheritdoc />
    public UnitType SelectedUnitType => _defaultDisplayFormatter.LengthUnits;
}
