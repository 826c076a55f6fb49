/*
 * Builds the sphere construction's settings panel: radial fit settings, a locked-radius checkbox
 * and two length fields that both edit the desired radius. Each field reads the behavior's sphere
 * settings and, on user change, issues a property-or-field command with the field's BuildingValue
 * for the toy. The locked radius field is enabled only when the checkbox is on or the method is
 * point-with-radius.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Meshing;
using GARSALIA.Meshing.Reshaper;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings;

[Blur("SphereBehaviorSettingsViewModel")]
public class SphereBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<SphereBehavior>
{
    protected SphereBehaviorSettingsViewModel(BlurSerializer s) : base(s)
    {
    }

    public SphereBehaviorSettingsViewModel(IFacade facade, Construction toy, SphereBehavior beh) :
        base(facade, toy, beh)
    {
    }

    [Drillable(Group.Geomfit_Settings)]
    public RadialSettingsBindable RadialSettings => _radialSettings ??= new RadialSettingsBindable(_facade, Toy, () => Behavior.SphereBehaviorSettings.Radial);

    /// <summary>
    /// Grouped with LockedRadius in one composite row; its BuildingValue also drives LockedRadius's
    /// enabled state.
    /// </summary>
    [Property(Group.Geomfit_Settings, order: 50, Composite = CompositeGroup.LockedRadius)]
    public BoolValue UseLockedRadius =>
        _useLockedRadius ??= new BoolValue(() => PropertyStrings.UseLockRadius, DisplayPropertyTooltip.None) {
            DataSource = () => Behavior.SphereBehaviorSettings.UseLockedRadius,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.SphereBehaviorSettings, nameof(Behavior.SphereBehaviorSettings.UseLockedRadius),
                                                                _useLockedRadius.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        };

    /// <summary>
    /// MinValue of 1e-14 keeps the radius strictly above zero, so a zero or negative radius cannot
    /// be entered.
    /// </summary>
    [Property(Group.Geomfit_Settings, order: 50, Composite = CompositeGroup.LockedRadius)]
    public LengthValue LockedRadius =>
        _lockedRadius ??= new LengthValue(() => _facade, () => PropertyStrings.LockRadius, DisplayPropertyTooltip.None, false) {
            DataSource = () => Behavior.SphereBehaviorSettings.DesiredRadius,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.SphereBehaviorSettings, nameof(Behavior.SphereBehaviorSettings.DesiredRadius),
                                                                _lockedRadius.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked && (UseLockedRadius.BuildingValue || Behavior.EvaluatesToMethod(ConstructionMethod.AtPointWithRadius)),
            MinValue = 1e-14,
        };

    /// <summary>
    /// This field and LockedRadius edit the same DesiredRadius value; this one appears only for
    /// the point-with-radius method, under the inputs group.
    /// </summary>
    [Property(Group.Inputs, order: 60, PreferedTemplate = PreferedTemplates.TextEntryLabelLeft)]
    public LengthValue DesiredRadiusDisplay => _desiredRadiusDisplay ??= new LengthValue(() => _facade, () => PropertyStrings.DesiredRadius, DisplayPropertyTooltip.None, false)
    {
        DataSource = () => Behavior.SphereBehaviorSettings.DesiredRadius,
        OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.SphereBehaviorSettings, nameof(Behavior.SphereBehaviorSettings.DesiredRadius), _desiredRadiusDisplay.BuildingValue, Toy),
        EnabledCheck = () => !Toy.Locked,
        MinValue = 1e-14,
        VisibilityCheck = () => Behavior.EvaluatesToMethod(ConstructionMethod.AtPointWithRadius)
    };

    /// <summary>
    /// Each display value field is filled on the first access of its property and reused
    /// afterwards.
    /// </summary>
    private RadialSettingsBindable _radialSettings;
    private LabelValue _lockRadiusLabel;
    private BoolValue _useLockedRadius;
    private LengthValue _lockedRadius;
    private LengthValue _desiredRadiusDisplay;
}
