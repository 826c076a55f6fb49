/*
 * Backs the settings panel of a point construction with guidance tolerance, auto-trigger and
 * restrict-to-guide options. Each display value reads a field of this view model and, when the
 * user edits it, runs a command that finds this settings object again through the toy's view model
 * and writes the named field. The three option fields are persisted by Serialize and read back by
 * the protected constructor in the same order. Auto-trigger and restrict are enabled only while
 * guidance is enabled and the toy is unlocked.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings;

[Blur("PointBehaviorSettingsViewModel", 1)]
public class PointBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<PointBehavior>
{
    private LengthIterator _guidanceTolerance;
    private BoolValue _restrictMeasurement;
    private BoolValue _autoTriggerMeasurement;

    /// <summary>
    /// Defaults to 0.1 for new instances; it is the value shown by GuidanceTolerance.
    /// </summary>
    private double _guidanceValue;


    private bool _isAutoTriggerMeasurementEnabled;
    private bool _isRestrictEnabled;
    /// <summary>
    /// The write order here must match the read order in the deserializing constructor: restrict
    /// flag, guidance value, auto-trigger flag.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_isRestrictEnabled);
        s.Write(_guidanceValue);
        s.Write(_isAutoTriggerMeasurementEnabled);
    }

    protected PointBehaviorSettingsViewModel(BlurSerializer s) : base(s)
    {
        // Streams saved with schema 0 carry an extra guidance-enabled bool before the three
        // fields; later schemas omit it because Serialize no longer writes it.
        int schema = s.GetSavedSchema(this);
        if (schema == 0)
        {
            _isGuidanceEnabled = s.ReadBool();
        }

        _isRestrictEnabled = s.ReadBool();
        _guidanceValue = s.ReadDouble();
        _isAutoTriggerMeasurementEnabled = s.ReadBool();
    }
    public PointBehaviorSettingsViewModel(IFacade facade, Construction toy, PointBehavior beh) :
        base(facade, toy, beh)
    {
        _isAutoTriggerMeasurementEnabled = false;
        _isRestrictEnabled = false;
        _guidanceValue = 0.1;
    }

    [Drillable(Group.None)]
    public override IGeometryConstructionCloudExtractionSettingsBindable CloudExtractionSettingsBindable => _cloudExtractionSettingsBindable ??= new PointGeometryConstructionCloudExtractionSettingsBindable(_facade, Toy as GeometryConstruction);

    /// <summary>
    /// The setter only stores the value; it raises no change notification and issues no command.
    /// </summary>
    public double GuidanceValue
    {
        get { return _guidanceValue; }
        set
        {
            _guidanceValue = value;
        }
    }

    public bool AutoTriggerMeasurementEnabled => _isAutoTriggerMeasurementEnabled;
    public bool RestrictToGuideEnabled => _isRestrictEnabled;

    [Property(Group.Inputs, order: 40, Composite = CompositeGroup.GuidanceTolerance)]
    public override BoolValue GuidanceEnabledDisplay => _guidanceEnabledDisplay ??= GetGuidanceEnabledDisplayProp();

    /// <summary>
    /// Shown only for the single-point and fit-to-points methods. An edit in the inner length field
    /// issues a guidance-envelope command for the toy, while the iterator callback stores the value
    /// in _guidanceValue through a view-model property command. The step is a tenth of the value it
    /// is given, so 2.0 steps by 0.2.
    /// </summary>
    [Property(Group.Inputs, order: 40, Composite = CompositeGroup.GuidanceTolerance)]
    public LengthIterator GuidanceTolerance => _guidanceTolerance ??= new (() => _facade, new LengthValue(() => _facade, () => PropertyStrings.Guidance,
        DisplayPropertyTooltip.None
        ) {
            VisibilityCheck = () => Behavior.EvaluatesToMethod(ConstructionMethod.SinglePoint) || Behavior.EvaluatesToMethod(ConstructionMethod.FitToPoints),
            DataSource = () => GuidanceValue,
            CommandWhenChanged = value => new SetGuidanceEnvelopeCommand(_facade, Toy.Yield(), value),
            EnabledCheck = () => GuidanceEnabled && !Toy.Locked,
            MinValue = 0.0
        }, value =>
        {
            // The lambda resolves the target settings object from the toy's view model rather than
            // capturing this, so the command addresses the settings instance the toy currently
            // holds.
            new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_guidanceValue)), Toy,
                toyVm => ((GeometryConstructionToyViewModel)toyVm).ConstructionBehaviorViewModel.Settings as PointBehaviorSettingsViewModel, value)
                .Do();
        }) { StepSizeFunction = x => 0.1 * x };

    /// <summary>
    /// Visible only for the single-point method, unlike the tolerance field, which also shows for
    /// fit-to-points.
    /// </summary>
    [Property(Group.Inputs, order: 50, Composite = CompositeGroup.GuidanceTolerance)]
    public BoolValue AutoTriggerMeasurement => _autoTriggerMeasurement ??= new BoolValue(() => PropertyStrings.Auto_Trigger_Measurement, DisplayPropertyTooltip.None) {
        DataSource = () => _isAutoTriggerMeasurementEnabled,
        CommandWhenChanged = value => new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_isAutoTriggerMeasurementEnabled)), Toy,
            toyVm => ((GeometryConstructionToyViewModel)toyVm).ConstructionBehaviorViewModel.Settings as PointBehaviorSettingsViewModel, value,
            () => UI.Localization.Strings.Toggle_Auto_Trigger),
        EnabledCheck = () => GuidanceEnabled && !Toy.Locked,
        VisibilityCheck = () => Behavior.EvaluatesToMethod(ConstructionMethod.SinglePoint)
    };

    /// <summary>
    /// Created with a null label and no visibility check, so it shows for every construction
    /// method.
    /// </summary>
    [Property(Group.Inputs, order: 60, Composite = CompositeGroup.GuidanceTolerance)]
    public BoolValue RestrictMeasurement => _restrictMeasurement ??= new BoolValue(null, DisplayPropertyTooltip.None) {
        DataSource = () => _isRestrictEnabled,
        CommandWhenChanged = value => new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_isRestrictEnabled)), Toy,
            toyVm => ((GeometryConstructionToyViewModel)toyVm).ConstructionBehaviorViewModel.Settings as PointBehaviorSettingsViewModel, value,
            () => UI.Localization.Strings.Toggle_Restrict_Measurement),
        EnabledCheck = () => GuidanceEnabled && !Toy.Locked
    };
}
