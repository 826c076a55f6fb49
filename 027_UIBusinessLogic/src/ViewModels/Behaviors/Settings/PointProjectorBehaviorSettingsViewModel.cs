/*
 * Exposes the point offset mode and override offset amount of a point projector behavior as two
 * display values, both visible only in the offset-along-normal construction method. The display
 * values are built in CommonInit, which runs from the normal constructor and again whenever a
 * facade is assigned. Each user change goes through a property-or-field command that writes the
 * named setting on the behavior's settings object for the toy.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings;

[Blur("PointGroupBehaviorSettingsViewModel")]
public class PointProjectorBehaviorSettingsViewModel : ConstructionBehaviorSettingsViewModel<PointProjectorBehavior>
{
    private LengthValue _pointOffsetOverrideAmountValue;
    private SelectableValue<PointOffsetMode> _pointOffsetMode;

    /// <summary>
    /// Builds no display values; the properties stay null until OnFacadeAssigned runs CommonInit.
    /// </summary>
    protected PointProjectorBehaviorSettingsViewModel(BlurSerializer s) : base(s) { }

    public PointProjectorBehaviorSettingsViewModel(IFacade facade, Construction toy, PointProjectorBehavior beh) : base(facade, toy, beh)
    {
        CommonInit();
    }
    public override void OnFacadeAssigned(IFacade facade)
    {
        base.OnFacadeAssigned(facade);
        CommonInit();
    }
    /// <summary>
    /// Creates new instances on every call, replacing those from any earlier call, so the returned
    /// properties can change identity after a facade is reassigned.
    /// </summary>
    void CommonInit()
    {
        // Only enum members that have a non-empty localization key are offered, so a member
        // without a key never appears in the list.
        _pointOffsetMode = new SelectableValue<PointOffsetMode>(false, 
                                                                () => Enum.GetValues(typeof(PointOffsetMode)).OfType<PointOffsetMode>().Where(mode => !string.IsNullOrEmpty(EnumHelper.GetLocalizationKey(mode))).ToList(),
                                                                () => Behavior.PointProjectorBehaviorSettings.PointOffsetMode,
                                                                () => Strings.Mode)
        {
            // Reads CurrentSelection when the command is built, so the command carries the mode
            // the user just picked.
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.PointProjectorBehaviorSettings, nameof(Behavior.PointProjectorBehaviorSettings.PointOffsetMode), _pointOffsetMode.CurrentSelection, Toy),
            NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(),
            VisibilityCheck = () => Behavior.DesiredConstructionMethod == ConstructionMethod.OffsetAlongNormal,
            EnabledCheck = () => !Toy.Locked
        };

        // The offset amount field is shown only in offset-along-normal method and only when the offset
        // mode is the override amount mode, so changing the mode hides or shows it.
        _pointOffsetOverrideAmountValue = new LengthValue(() => _facade, () => PropertyStrings.Offset_Amount, DisplayPropertyTooltip.None, false)
        {
            DataSource = () => Behavior.PointProjectorBehaviorSettings.PointOffsetOverrideAmount,
            CommandWhenChanged = val => new SetPropertyOrFieldCommand(_facade, Behavior.PointProjectorBehaviorSettings, nameof(Behavior.PointProjectorBehaviorSettings.PointOffsetOverrideAmount), val, Toy),
            VisibilityCheck = () => Behavior.DesiredConstructionMethod == ConstructionMethod.OffsetAlongNormal
                                    && Behavior.PointProjectorBehaviorSettings.PointOffsetMode == GARSALIA.Data.Metrology.Constructions.PointOffsetMode.PointOffsetOverride
        };
    }

    /// <summary>
    /// Returns the field directly; null until CommonInit has run.
    /// </summary>
    [Property(Group.None, Order = 5, PreferedTemplate = PreferedTemplates.SelectableValueLabelLeft)]
    public SelectableValue<PointOffsetMode> PointOffsetMode => _pointOffsetMode;

    [Property(Group.None, Order = 6, PreferedTemplate = PreferedTemplates.TextEntryLabelLeft)]
    public LengthValue PointOffsetOverrideAmountValue => _pointOffsetOverrideAmountValue;
}
