/*
 * Presents a slot construction's settings: radial and planar fit settings as drill-down bindables
 * and the slot type as a selectable list. The bindables are created lazily and get getter lambdas,
 * so they read the behavior's current settings on every access. Changing the slot type issues a
 * property-or-field command on the behavior's settings for the toy and is also exposed to
 * scripting.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Meshing;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using TypeOfSlot = GARSALIA.Geometry.Slot.TypeOfSlot;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings;


[Blur("SlotBehaviorSettingsViewModel")]
public class SlotBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<SlotBehavior>, IPlanarSettingBehaviorViewModel
{
    /// <summary>
    /// Created on first access of PlanarSettingsBindable and reused afterwards.
    /// </summary>
    private PlanarSettingsBindable _planarSettingsBindable;
    private RadialSettingsBindable _radialSettings;
    protected SlotBehaviorSettingsViewModel(BlurSerializer s) : base(s)
    {
    }

    public SlotBehaviorSettingsViewModel(IFacade facade, Construction toy, SlotBehavior beh) :
        base(facade, toy, beh)
    {
    }

    [Drillable(Group.None)]
    public override IGeometryConstructionCloudExtractionSettingsBindable CloudExtractionSettingsBindable => _cloudExtractionSettingsBindable ??= new SlotGeometryConstructionCloudExtractionSettingsBindable(_facade, Toy as GeometryConstruction);

    /// <summary>
    /// Hands out the raw planar settings object directly, without any command or change tracking.
    /// </summary>
    public GeometryPlanarSettings PlanarSettings => Behavior.SlotBehaviorSettings.Planar;

    [Drillable(Group.Geomfit_Settings)]
    public RadialSettingsBindable RadialSettings => _radialSettings ??= new RadialSettingsBindable(_facade, Toy, () => Behavior.SlotBehaviorSettings.Radial);

    [Drillable(Group.Geomfit_Settings)]
    public PlanarSettingsBindable PlanarSettingsBindable => _planarSettingsBindable ??= new PlanarSettingsBindable(_facade, Toy, () => Behavior.SlotBehaviorSettings.Planar);

    /// <summary>
    /// Enumerates every slot type member with no filtering, so each member is offered in the list.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<TypeOfSlot> PossibleSlotTypes => System.Enum.GetValues(typeof(TypeOfSlot)).Cast<TypeOfSlot>();

    /// <summary>
    /// Disabled while the toy is locked; the namer turns each member into its translated
    /// localization key.
    /// </summary>
    [ExposeFieldToScripting(nameof(SlotType), "Slot Type", "Set the slot type.", "BehaviorSettings", typeof(SlotBehaviorSettings), typeof(GeometryConstructionToyViewModel))]
    [Property(Group.Output, order: 30, preferedTemplate: PreferedTemplates.SelectableValueLabelLeft)]
    public SelectableValue<TypeOfSlot> SlotType =>
        _slotType ??= new SelectableValue<TypeOfSlot>(false, () => PossibleSlotTypes, () => Behavior.SlotBehaviorSettings.SlotType,
                                                      () => PropertyStrings.Slot_Type, DisplayPropertyTooltip.None,
                                                      namer: v => EnumHelper.GetLocalizationKey(v).Translate()) {
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.Settings, nameof(SlotBehaviorSettings.SlotType), _slotType.CurrentSelection, Toy),
            EnabledCheck = () => !Toy.Locked
        };

     /// <summary>
     /// Backing field for the lazily built SlotType list.
     /// </summary>
     private SelectableValue<TypeOfSlot> _slotType;
}
