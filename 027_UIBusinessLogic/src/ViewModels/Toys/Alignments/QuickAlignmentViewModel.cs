/*
 * View model for an alignment toy. It exposes hardpoint inputs, fit summary and details, settings,
 * colorizer settings and vector group settings to the UI through attribute-tagged properties.
 * Colorizer and vector group settings are saved and restored through BlurSerializer. CommonInit
 * builds the colorizer settings view model, the container details and the vector group bindable;
 * it runs from the public constructor and again from OnFacadeAssigned. The bindables and the
 * hardpoint wrapper are created on first access and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands.AlignmentUserActions;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments;

[Blur(nameof(QuickAlignmentViewModel), 2)]
public class QuickAlignmentViewModel : AlignmentToyViewModel, IProvideColorizationSettingsViewModel,
    IHaveAccessToToyThatCreatesColorizedOutput, IVectorGroupSettingsProvider
{
    private AlignmentFitDetailsBindable _fitDetailsBindable;

    private QuickAlignmentSettingsBindable _settingsBindable;
    private FitSummaryAlignmentBindable _fitSummaryAlignmentBindable;
    private AlignmentFitDetailsBindable _fitDetailsWorstErrors;
    private PromptInputsWrapper _hardPoints;
    private VectorGroupSettings _vectorGroupSettings;
    private IVectorGroupBindable _vectorGroupBindable;
    private IWorkingColorizerSettingsViewModel _workingColorizerSettingsVm;
    private WorkingColorizerSettings _workingColorizerSettings;

    public QuickAlignmentViewModel(Alignment toy, IFacade facade)
        : base(toy, facade) => CommonInit();

    /// <summary>
    /// The deserializing constructor reads these back in the same order, after the base data, so
    /// the two writes must stay in this sequence.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);

        s.Write(_workingColorizerSettings);
        s.Write(_vectorGroupSettings);
    }

    /// <summary>
    /// CommonInit is not called here, so the colorizer view model, containers and vector group
    /// bindable stay null until OnFacadeAssigned runs it.
    /// </summary>
    protected QuickAlignmentViewModel(BlurSerializer s) : base(s)
    {
        // Saved schemas 0 and 1 hold older colorizer formats and go through converters; any other
        // schema value uses the current format.
        var schema = s.GetSavedSchema<QuickAlignmentViewModel>(this);
        _workingColorizerSettings = schema switch
        {
            0 => WorkingColorizerSettings.DeserializationHelper.ConvertFromLegacyColorizaterSettings.Deserialize(s),
            1 => WorkingColorizerSettings.DeserializationHelper.ConvertFromDynamicColorizerSettings.Deserialize(s),
            _ => WorkingColorizerSettings.DeserializationHelper.ConvertFromWorkingColorizerSettings.Deserialize(s)
        };

        // This may read back null; GetVectorGroupSettings then creates a default instance on
        // demand.
        _vectorGroupSettings = (VectorGroupSettings)s.ReadObject();
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        CommonInit();
    }

    private void CommonInit()
    {
        // Keeps settings restored by deserialization and creates defaults only when none exist.
        _workingColorizerSettings ??= CreateDefaultColorizerSettings();
        
        // CommonInit can run more than once, so the previous view model is disposed before it is
        // replaced.
        _workingColorizerSettingsVm?.Dispose();
        _workingColorizerSettingsVm = new WorkingColorizerSettingsViewModel(Facade, this, PrescribedChild.AlignmentColorizerSettings);

        // The lock check is a lambda, so it reflects the toy's lock state whenever the UI asks
        // rather than at creation.
        HardpointsContainer = new ContainerDetail {IsExpanded = true, IsContentLocked = () => Toy.Locked};

        // The profiles view model is fetched through a lambda, so it follows whichever colorizer
        // view model is current; the group shows only while the toy has colorized outputs.
        ColorizationGroup = new SettingsProfileContainerDetail(() => WorkingColorizerSettingsVm?.ConfigureProfilesVm, 
            SettingsProfileExpanderType.Blue)
        {
            ShowBasedOnIsVisible = true,
            IsVisible = () => Toy.GetColorizedOutputs().Any(),
            IsContentLocked = () => Toy.Locked
        };


        // Disposed and recreated for the same reason as the colorizer view model.
        _vectorGroupBindable?.Dispose();
        _vectorGroupBindable = Bindables.VectorGroupBindable.Create(Facade, this, PrescribedChild.AlignmentColorizerSettings);
    }

    public override string IconResource => "QuickAlignmentIcon";

    [Container(Group.Hardpoints, Group.None, Order = 10)] public ContainerDetail HardpointsContainer { get; private set; }

    [Container(Group.Colorization, Group.None, Order = 60)]
    public SettingsProfileContainerDetail ColorizationGroup { get; private set; }

    [Property(Group.None, hide: true)]
    public override List<IToyViewModel> InstrumentsForScale => base.InstrumentsForScale;

    [Property(Group.Hardpoints, computeOrder: 0, template: "IComputableInputsWithNoLabel")]
    public PromptInputsWrapper HardPoints
    {
        get
        {
            // Built once; the prompt steps are collected at this point and reused by every later
            // prompt.
            if (_hardPoints == null)
            {
                var steps = new List<IPromptStep>();
                AddQuickAlignUserAction.GetInputPromptSteps(Facade, () => Toy, ref steps);

                // New hardpoints can be added only while the toy is neither locked nor frozen.
                _hardPoints = new PromptInputsWrapper(Facade,
                    () => Toy.Yield(), _ => Toy.GetActualInputBucket().YieldList(), _ => steps,
                    () => PropertyStrings.Hardpoints, () => PropertyStrings.AddHardpoints,
                    _ => !Toy.Locked && !Toy.IsFrozen);
            }

            return _hardPoints;
        }
    }

    /// <summary>
    /// The summary shares the FitDetailsBindable instance rather than building its own.
    /// </summary>
    [Property(Group.Summary, computeOrder: 0, template: "AlignmentFitSummaryTemplate")]
    public FitSummaryAlignmentBindable FitSummaryAlignmentBindable =>
        _fitSummaryAlignmentBindable ??=
            _fitSummaryAlignmentBindable = new FitSummaryAlignmentBindable(Facade, Toy, FitDetailsBindable,
                () => Toy.LastFitResults, IsOutsideTolerance);

    [Refreshable]
    public AlignmentFitDetailsBindable FitDetailsBindable =>
        _fitDetailsBindable ?? (_fitDetailsBindable = _fitDetailsBindable =
            new AlignmentFitDetailsBindable(Facade, Toy));

    /// <summary>
    /// A second details instance, separate from FitDetailsBindable, that filters to the worst
    /// errors.
    /// </summary>
    [Property(Group.Details, computeOrder: 0, template: "FitDetailsTemplate")]
    public AlignmentFitDetailsBindable FitDetailsWorstErrors =>
        _fitDetailsWorstErrors ?? (_fitDetailsWorstErrors = _fitDetailsWorstErrors =
            new AlignmentFitDetailsBindable(Facade, Toy) {FilterWorst = true});

    [Drillable]
    public QuickAlignmentSettingsBindable SettingsBindable => _settingsBindable ??
                                                              (_settingsBindable = _settingsBindable =
                                                                  new QuickAlignmentSettingsBindable(Facade,
                                                                      Toy.YieldList()));

    /// <summary>
    /// The PrescribedChild argument is ignored; a default settings object is created and kept on
    /// first request.
    /// </summary>
    public VectorGroupSettings GetVectorGroupSettings(PrescribedChild _) => 
        _vectorGroupSettings ??= new VectorGroupSettings();

    /// <summary>
    /// The bindable is rebuilt so it reflects the newly assigned settings, and the old one is
    /// disposed first.
    /// </summary>
    public void SetVectorGroupSettings(VectorGroupSettings settings, PrescribedChild _)
    {
        _vectorGroupSettings = settings;
        _vectorGroupBindable?.Dispose();
        _vectorGroupBindable = Bindables.VectorGroupBindable.Create(Facade, this, PrescribedChild.AlignmentColorizerSettings);
    }

    [Composite(CompositeGroup.VectorGroup, relativeOrder: 10)]
    [Drillable(Group.Vectors)]
    public IVectorGroupBindable VectorGroupBindable => _vectorGroupBindable;

    public IVectorGroupBindable GetVectorGroupBindable(PrescribedChild _) => VectorGroupBindable;

    [Property(Group.None, hide: true, PreferedTemplate = "ColorizerTemplate", Group = Group.Colorization)]
    public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm => _workingColorizerSettingsVm;

    /// <summary>
    /// Returns the same settings for every PrescribedChild value.
    /// </summary>
    public WorkingColorizerSettings GetColorizerSettings(PrescribedChild _) => _workingColorizerSettings;

    public IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild _) =>
        _workingColorizerSettingsVm;

    /// <summary>
    /// Only the full fit details bindable is notified of deletion; the worst-errors and summary
    /// bindables are not.
    /// </summary>
    public override void OnDeleted()
    {
        _fitDetailsBindable?.OnDeleted();
        base.OnDeleted();
    }
    
    /// <summary>
    /// Releases the two objects that CommonInit and SetVectorGroupSettings create, before the base
    /// cleanup.
    /// </summary>
    protected override void OnDispose()
    {
        _workingColorizerSettingsVm?.Dispose();
        _vectorGroupBindable?.Dispose();
        base.OnDispose();
    }
}
