/*
 * A dialog view model for measurement simulation settings: a simulation type plus four length
 * values, each loaded from the application settings. Accepting writes the edited values back to
 * the settings, sets DialogResult to OkayOrYes and closes the dialog. Cancelling closes it without
 * writing anything. A subscription created in the constructor re-checks whether OK may run each
 * time a text-entry value changes, and OnDispose ends that subscription.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings.Base;
using AppSettings = UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.ApplicationSettings>;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class SimulateMeasurementSettingsViewModel : ViewBoss
{
    private readonly AsyncDelegateCommand _onOkay;
    private readonly IDisposable _listenToDisplayPropChanges;

    /// <summary>
    /// Starts as CancelOrClose, so a dialog closed any other way than OK reports a cancel.
    /// </summary>
    public DialogButton DialogResult { get; set; } = DialogButton.CancelOrClose;

    public SimulateMeasurementSettingsViewModel(IFacade facade)
        : base(new WindowParameters(), null, true, true, true, true, facade)
    {
        // The display properties are assigned first, because the subscription below collects its
        // sources from GetRefreshables.
        SimulationType = CreateSimulationTypeDisplayProperty();
        MeasurementSpacing = CreateMeasurementSpacingDisplayProperty(facade);
        NoiseMagnitude = CreateNoiseMagnitudeDisplayProperty(facade);
        PlanarOffset = CreatePlanarOffsetDisplayProperty(facade);
        RadialOffset = CreateRadialOffsetDisplayProperty(facade);

        // The command must exist before the subscription, because the subscription's callback
        // raises CanExecuteChanged on it.
        _onOkay = CreateAcceptAsyncDelegateCommand();

        // Every property change on a text-entry value makes the OK button query its can-execute
        // predicate again, so its enabled state follows whether the entries are currently valid.
        _listenToDisplayPropChanges = GetRefreshables.OfType<ITextEntryValue>()
            .ObserveAnyPropertyChanged()
            .Subscribe(_ =>
            {
                _onOkay.RaiseCanExecuteChangedOnUi();
            });
    }

    #region Editable DisplayProperties
    [Refreshable]
    public SelectableValue<SimulationType> SimulationType { get; set; }
    [Refreshable]
    public LengthValue MeasurementSpacing { get; set; }
    [Refreshable]
    public LengthValue NoiseMagnitude { get; set; }
    [Refreshable]
    public LengthValue PlanarOffset { get; set; }
    [Refreshable]
    public LengthValue RadialOffset { get; set; }

    /// <summary>
    /// Lists every SimulationType except Undefined. The initial choice comes from the application
    /// settings, and each option is shown by translating its localization key.
    /// </summary>
    private SelectableValue<SimulationType> CreateSimulationTypeDisplayProperty() =>
        new(false,
            () => Enum.GetValues(typeof(SimulationType)).Cast<SimulationType>()
                .Where(st => !st.Equals(GARSALIA.Core.Interfaces.SimulationType.Undefined)),
            () => AppSettings.Instance.SimulationType,
            () => PropertyStrings.Simulation_Type,
            DisplayPropertyTooltip.None)
        {
            NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
        };
    /// <summary>
    /// Unlike the other lengths, which may be zero, measurement spacing has a positive minimum.
    /// </summary>
    private LengthValue CreateMeasurementSpacingDisplayProperty(IFacade facade) =>
        new(
            ()=>facade,
            () => PropertyStrings.Measurement_Spacing,
            DisplayPropertyTooltip.None,
            false)
            {
                DataSource = ()=> AppSettings.Instance.MeasurementSpacing,
                MinValue = 0.000393701,
            };

    private LengthValue CreateNoiseMagnitudeDisplayProperty(IFacade facade) =>
        new(
                () => facade,
                () => PropertyStrings.Noise_Magnitude,
                DisplayPropertyTooltip.None,
                false)
            {
                DataSource = () => AppSettings.Instance.NoiseMagnitude,
                MinValue = 0
            };

    private LengthValue
        CreatePlanarOffsetDisplayProperty(IFacade facade) => new(() => facade,
        () => Strings.Planar_Offset,
        DisplayPropertyTooltip.None,
        false)
    {
        DataSource = () => AppSettings.Instance.SimulationPlanarOffset,
        MinValue = 0
    };

    private LengthValue CreateRadialOffsetDisplayProperty(IFacade facade) =>
        new(
                () => facade,
                () => Strings.Radial_Offset,
                DisplayPropertyTooltip.None,
                false)
        {
            DataSource = () => AppSettings.Instance.SimulationRadialOffset,
            MinValue = 0
        };
    #endregion Editable DisplayProperties

    #region Button Commands

    public ICommand OnOkClicked => _onOkay;

    private AsyncDelegateCommand CreateAcceptAsyncDelegateCommand()
    {
        return new AsyncDelegateCommand(async _ =>
        {
            // This runs only when TextEntryValueDisplayPropertiesAreValid returns true. Each
            // property's BuildingValue is stored before the result is set and the dialog is
            // closed.
            AppSettings.Instance.SimulationType = SimulationType.CurrentSelection;
            AppSettings.Instance.MeasurementSpacing= MeasurementSpacing.BuildingValue;
            AppSettings.Instance.NoiseMagnitude= NoiseMagnitude.BuildingValue;
            AppSettings.Instance.SimulationPlanarOffset = PlanarOffset.BuildingValue;
            AppSettings.Instance.SimulationRadialOffset = RadialOffset.BuildingValue;
            DialogResult = DialogButton.OkayOrYes;
            ForceClose();
            
        }, _ =>TextEntryValueDisplayPropertiesAreValid());
    }

    /// <summary>
    /// The getter makes a new command on each access. This path never touches the application
    /// settings.
    /// </summary>
    public ICommand OnCancelClicked => new AsyncDelegateCommand(async _ =>
        {
            DialogResult = DialogButton.CancelOrClose;
            ForceClose();
        });

    #endregion Button Commands

    protected override void OnDispose()
    {
        base.OnDispose();
        // Ends the property-change subscription, so later changes no longer raise
        // CanExecuteChanged on the OK command.
        _listenToDisplayPropChanges.Dispose();
    }
}
