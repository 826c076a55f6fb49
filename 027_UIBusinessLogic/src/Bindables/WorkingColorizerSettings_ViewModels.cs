/*
 * Builds the view models behind colorizer settings, for one colorizing toy or for a
 * multi-selection of them. The single settings view model creates, in order, the dynamic-colorizer
 * settings, a WorkingColorizer over them and the stored settings, a colorizer view model for the
 * color bar, a profile manager and a stop-creation selector. It then subscribes to stop value and
 * stop color changes so it can refresh and push updates to the building's graphics. The multi view
 * model wraps the singles' colorizers in a MultiColorizer, merges their selectors and refreshes
 * whenever any single's stop values change. The colorizer view model rebuilds its color bar
 * instructions on every processor refresh.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using Prism.Commands;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using Convert = System.Convert;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// Aggregates several single settings view models. Its derived state comes from the singles and is
/// never stored here.
/// </summary>
public class WorkingColorizerSettingsViewModel_Multi : RefreshableVmBase, IWorkingColorizerSettingsViewModel_Base
{
    private readonly List<IWorkingColorizerSettingsViewModel> _singles;
    private readonly IDisposable _onStopValuesChanged;

    public WorkingColorizerSettingsViewModel_Multi(IFacade facade,List<IWorkingColorizerSettingsViewModel> singles,Func<IMultiPanel> panel)
    {
        _singles = singles;

        // The combined colorizer receives every single's WorkingColorizer together with the
        // facade's refresh callback.
        MultiColorizer multiColorizer = new(
                singles.Select(s => s.WorkingColorizer).ToList<IColorizer>(),
                facade.RequestRefresh
            );
        WorkingColorizerVm = new WorkingColorizerViewModel(facade, multiColorizer);
        DynamicColorizerSettingsVm = new DynamicColorizerSettingsViewModel_Multi(singles.Select(s => s.DynamicColorizerSettingsVm).ToList(), panel);

        List<ISelectableValueSettings_withCommand<string>> selectors = singles.Select(s => s.SelectorSettings).ToList();
        // The selectors of all singles feed one selector. When the singles disagree it shows the
        // multiple-values watermark, and addsMismatchedToOptions is turned on.
        StopCreationModeSelector = SelectableValueBuilder.CreateMulti(selectors
            ,DisplayProperty.MultipleWatermark
            , addsMismatchedToOptions: true
        );

        // Merges each single's stop-value stream, so a change in any one of them refreshes this
        // aggregate. Stop color changes are not observed here. The subscription is kept so
        // OnDispose can end it.
        _onStopValuesChanged = singles.Select(s => s.WorkingColorizer.ObserveStopValueChanges()).Merge().Subscribe(_ =>
        {
            facade.RequestRefresh(this);
        });
    }

    [Refreshable]
    public IWorkingColorizerViewModel WorkingColorizerVm { get; }

    [Refreshable]
    public IDynamicColorizerSettingsViewModel_Base DynamicColorizerSettingsVm { get; }

    /// <summary>
    /// True only when every single uses the dynamic method. All returns true for an empty list.
    /// </summary>
    public bool UsingDynamicColorizer => _singles.All(s => s.UsingDynamicColorizer);

    [Refreshable]
    public ISelectableValue<string> StopCreationModeSelector { get; }

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();

        // This property is computed and has no setter, so it needs an explicit notification after
        // each refresh.
        RaisePropertyChanged(nameof(UsingDynamicColorizer));
    }

    protected override void OnDispose()
    {
        _onStopValuesChanged.Dispose();
        base.OnDispose();
    }
}

/// <summary>
/// Settings view model for one colorized output, chosen by Role.
/// </summary>
public class WorkingColorizerSettingsViewModel : RefreshableVmBase, IWorkingColorizerSettingsViewModel, IHaveAccessToToyThatCreatesColorizedOutput
{
    private readonly IFacade _facade;
    private readonly IHaveColorizedOutput _toyThatCreatesColorizedOutput;
    private readonly WorkingColorizerSettings _settings;
    private readonly IDisposable _stopValuesChangedSubscription;
    private readonly IDisposable _stopColorsChangedSubscription;
    public PrescribedChild Role { get; }
    /// <summary>
    /// Incremented on every stop value change and every stop color change.
    /// </summary>
    public int ColorRevision { get; private set; }

    [Refreshable]
    public IDynamicColorizerSettingsViewModel DynamicColorizerSettingsVm { get; }

    [Refreshable]
    public IWorkingColorizerViewModel WorkingColorizerVm { get; }
    public WorkingColorizer WorkingColorizer { get; }

    /// <summary>
    /// Read live from the settings, so bindings only see a change through the notification raised
    /// in ProcessorRefresh.
    /// </summary>
    public bool UsingDynamicColorizer => _settings.CreationMethod == StopCreationMethod.Dynamic;

    [Refreshable]
    public ISelectableValue<string> StopCreationModeSelector { get; }

    /// <summary>
    /// The order matters. DynamicColorizerSettingsVm must exist before the WorkingColorizer,
    /// because its DynamicColorizer is passed in. The WorkingColorizer must exist before its view
    /// model and the selector.
    /// </summary>
    public WorkingColorizerSettingsViewModel(
        IFacade facade,
        IHaveColorizedOutput toyThatCreatesColorizedOutput,
        WorkingColorizerSettings settings,
        PrescribedChild role = PrescribedChild.Single)
    {
        _facade = facade;
        _toyThatCreatesColorizedOutput = toyThatCreatesColorizedOutput;
        _settings = settings;
        Role = role;

        DynamicColorizerSettingsVm = new DynamicColorizerSettingsViewModel(
            facade,
            toyThatCreatesColorizedOutput,
            settings.DynamicColorizerSettings,
            role);

        WorkingColorizer = new WorkingColorizer(DynamicColorizerSettingsVm.DynamicColorizer, settings);

        WorkingColorizerViewModel workingColorizerVm = new(_facade, WorkingColorizer);
        WorkingColorizerVm =  workingColorizerVm;

        ConfigureProfilesVm = CreateConfigureDefaultSettingsViewModel(settings);

        // The lambda reads CreationMethod at call time, so the selector always reports the current
        // method rather than the value at construction.
        StopCreationMethodSelectorSettings stopCreationSettings = new StopCreationMethodSelectorSettings
        (
            facade,
            WorkingColorizer.Settings,
            () => WorkingColorizer.Settings.CreationMethod
        );

        SelectorSettings = stopCreationSettings;
        StopCreationModeSelector = SelectableValueBuilder.Create(stopCreationSettings);

        // The subscriptions come last, after all members are assigned, because their handlers use
        // the facade and WorkingColorizerVm.
        _stopValuesChangedSubscription = WorkingColorizer.ObserveStopValueChanges().Subscribe(_ =>
        {
            OnStopsChanged();
        });
        _stopColorsChangedSubscription = WorkingColorizer.ObserveStopColorChanges().Subscribe(_ =>
        {
            OnColorsChanged();
        });
    }

    /// <summary>
    /// Gets the toy and the settings for this role from the provider, then follows the same steps
    /// as the other constructor. The provider is also passed on to the profile manager.
    /// </summary>
    public WorkingColorizerSettingsViewModel(
    IFacade facade,
    IProvideColorizationSettingsViewModel provider,
    PrescribedChild role = PrescribedChild.Single)
    {
        IHaveColorizedOutput toyThatCreatesColorizedOutput = provider.GetToyThatCreatesColorizedOutput();
        WorkingColorizerSettings settings = provider.GetColorizerSettings(role);

        _facade = facade;
        _toyThatCreatesColorizedOutput = toyThatCreatesColorizedOutput;
        _settings = settings;
        Role = role;

        DynamicColorizerSettingsVm = new DynamicColorizerSettingsViewModel(
            facade,
            toyThatCreatesColorizedOutput,
            settings.DynamicColorizerSettings,
            role);

        WorkingColorizer = new WorkingColorizer(DynamicColorizerSettingsVm.DynamicColorizer, settings);

        WorkingColorizerViewModel workingColorizerVm = new(_facade, WorkingColorizer);
        WorkingColorizerVm =  workingColorizerVm;

        ConfigureProfilesVm = CreateConfigureDefaultSettingsViewModel(settings, provider);

        StopCreationMethodSelectorSettings stopCreationSettings = new StopCreationMethodSelectorSettings
        (
            facade,
            WorkingColorizer.Settings,
            () => WorkingColorizer.Settings.CreationMethod
        );

        SelectorSettings = stopCreationSettings;
        StopCreationModeSelector = SelectableValueBuilder.Create(stopCreationSettings);

        _stopValuesChangedSubscription = WorkingColorizer.ObserveStopValueChanges().Subscribe(_ =>
        {
            OnStopsChanged();
        });
        _stopColorsChangedSubscription = WorkingColorizer.ObserveStopColorChanges().Subscribe(_ =>
        {
            OnColorsChanged();
        });
    }
    public ISelectableValueSettings_withCommand<string> SelectorSettings { get; }

    /// <summary>
    /// The graphics update is started without being awaited, then this view model is refreshed and
    /// ColorRevision is incremented. The raised property name is the method's own name.
    /// </summary>
    private void OnStopsChanged()
    {
        AlertGraphicsToColorStopChanges().FireAndForget();

        _facade.RequestRefresh(this);
        RaisePropertyChanged(nameof(OnStopsChanged));
        ColorRevision++;
    }

    /// <summary>
    /// Unlike a stop value change, this refreshes only the refreshable instructions of the current
    /// color bar set, not the whole view model.
    /// </summary>
    private void OnColorsChanged()
    {
        _facade.RequestRefresh( WorkingColorizerVm.ColorBarInstructionSet.Instructions.OfType<IRefreshable>());
        AlertGraphicsToColorStopChanges().FireAndForget();

        RaisePropertyChanged(nameof(OnColorsChanged));
        ColorRevision++;
    }

    /// <summary>
    /// The method contains no await, so despite being async it runs to completion synchronously
    /// when called.
    /// </summary>
    private async Task AlertGraphicsToColorStopChanges()
    {
        //Need to update the graphics if we are dealing with a stop that is part of the graphical vector group so
        //CSC counts can change. 
        IHaveColorizableData? stopContainer = GetColorizableOutput();
        // For a cross-section analysis, each section cut's vector group is updated in cut order
        // before the container's own toy.
        if (stopContainer is CrossSectionAnalysis csa)
        {
            // ReSharper disable once MethodHasAsyncOverload
            foreach (CrossSectionCutToy section in csa.GetSectionCutsOrdered())
            {
                _facade.Building.OnToyUpdate(section.GetVectorGroup());
            }
        }
        // When there is no colorizable output, nothing is sent to the building.
        if (stopContainer is not null)
        {
            _facade.Building.OnToyUpdate(stopContainer.GetToy());
        }
    }


    public List<Color> GetColors(IReadOnlyList<double> values, int fromIndex = 0)
    {
        // Delegates to the stops, starting at fromIndex. With the default of 0 the whole list is
        // colored.
        return WorkingColorizer.Stops.GetColors(values, fromIndex);
    }

    public IList<Color> GetColors()
    {
        // Colors every value of the current colorizable output for this Role.
        return GetColors(GetValuesForColorization());
    }

    private List<double>? GetValuesForColorization()
    {
        return GetColorizableOutput()?.GetAllValuesToColorize();
    }

    public ModifyLimitStopSettings_ScriptingSupport CreateSupportScripting()
    {
        return new ModifyLimitStopSettings_ScriptingSupport(_toyThatCreatesColorizedOutput, Role);
    }

    [CanBeNull]
    public IHaveColorizableData GetColorizableOutput()
    {
        // May return null when the toy has no output for this role.
        return _toyThatCreatesColorizedOutput.GetColorizableOutput(Role);
    }

    IDynamicColorizerSettingsViewModel_Base IWorkingColorizerSettingsViewModel_Base.DynamicColorizerSettingsVm => DynamicColorizerSettingsVm;

    public IManageSettingsProfilesViewModel ConfigureProfilesVm { get; }

    private IManageSettingsProfilesViewModel CreateConfigureDefaultSettingsViewModel(WorkingColorizerSettings workingColorizerSettings,IProvideColorizationSettingsViewModel? provider = null)
    {
        // A provider that is itself a toy view model is used directly. Otherwise the view model is
        // looked up from the toy. That cast requires the toy to be a Toy, and an
        // InvalidCastException is thrown if it is not.
        IToyViewModel toyViewModel = (provider as IToyViewModel) ?? _facade.ViewModelManager.ViewModelForToy((Toy)_toyThatCreatesColorizedOutput);
       return new ManageWorkingColorizerSettingsViewModel(_facade, workingColorizerSettings, toyViewModel);
    }

    /// <summary>
    /// The profile manager is not marked Refreshable, so it is refreshed explicitly after the base
    /// refresh.
    /// </summary>
    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();

        RaisePropertyChanged(nameof(UsingDynamicColorizer));

        ConfigureProfilesVm.ProcessorRefresh();
    }

	/// <summary>
	/// Both subscriptions are disposed before the colorizer, so no handler runs against a disposed
	/// colorizer.
	/// </summary>
	protected override void OnDispose()
	{
        _stopValuesChangedSubscription.Dispose();
        _stopColorsChangedSubscription.Dispose();
		WorkingColorizer.Dispose();
        ConfigureProfilesVm.Dispose();

        base.OnDispose();
	}

	public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
	{
        return _toyThatCreatesColorizedOutput;
    }
}

/// <summary>
/// Turns an IColorizer into a color bar instruction set and offers a command to edit custom styles.
/// </summary>
public class WorkingColorizerViewModel : RefreshableVmBase, IWorkingColorizerViewModel, INotifyPropertyChanged, IRefreshable
{
    private IColorBarInstructionSet _colorBarInstructionSet;
    private readonly ColorBarInstructionBuilder _colorBarInstructionBuilder;
    private readonly IColorizer _wc;
    private readonly IDisposable _observeUnitsChanged;

    public WorkingColorizerViewModel(IFacade facade, IColorizer wc)
    {
        _wc = wc;
        _colorBarInstructionBuilder = new ColorBarInstructionBuilder(_wc, new LengthDisplayFactory(facade), facade);
        // A change to the project units requests a refresh of this view model, and
        // ProcessorRefresh then rebuilds the instruction set.
        _observeUnitsChanged = facade.Settings.ProjectUnits.ObservePropertyChanged().Subscribe(_ =>
        {
            facade.RequestRefresh(this);
        });

        //create commands
        if(NotRepresentingMultipleColorizers(out WorkingColorizer workingColorizer))
        {
            EditCustomStyles = new DelegateCommand(()=>
            {
                ModifyColorizerDialogViewModel dialogVm = new (facade, this, workingColorizer);
                dialogVm.ShowAndForget();
            });
        }

        // Builds the first set here, so ColorBarInstructionSet is filled as soon as construction
        // ends.
        UpdateInstructionSet();
    }

    private void UpdateInstructionSet()
    {
        ColorBarInstructionSet = _colorBarInstructionBuilder.CreateInstruction();
    }

    public bool NotRepresentingMultipleColorizers(out WorkingColorizer wc)
    {
        // The as-cast yields null for any IColorizer that is not a WorkingColorizer, such as a
        // MultiColorizer, and the method then returns false.
        wc = _wc as WorkingColorizer;
        return wc is not null;
    }

    public IColorBarInstructionSet ColorBarInstructionSet
    {
        get => _colorBarInstructionSet;
        // Every replacement raises a change notification, so bindings pick up the new set.
        private set
        {
            _colorBarInstructionSet = value;
            RaisePropertyChanged(nameof(ColorBarInstructionSet));
        }
    }

    [Property(Group.None, true,1000,compositeGroup:CompositeGroup.Colorizer)]
    [CanBeNull]
    public ICommand EditCustomStyles { get; }

    /// <summary>
    /// The instruction set is replaced first, then the base refresh runs.
    /// </summary>
    public override void ProcessorRefresh()
    {
        UpdateInstructionSet();
        base.ProcessorRefresh();
    }

    /// <summary>
    /// Disposes the colorizer it was given as well as the units subscription. Whoever passed the
    /// colorizer in must not use it after this.
    /// </summary>
    protected override void OnDispose()
    {
        _observeUnitsChanged?.Dispose();
        _wc?.Dispose();
        base.OnDispose();
    }
}
