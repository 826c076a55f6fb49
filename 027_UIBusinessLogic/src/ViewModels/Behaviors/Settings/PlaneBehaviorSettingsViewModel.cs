/*
 * Presents plane construction settings for a grouped property view: a drillable planar-fit
 * bindable, a plane offset length, a bisector side flag and an axis choice, each a display value
 * created on first read and cached. Edits go through SetPropertyOrFieldCommand via the facade,
 * with the settings member named as a string. The offset and bisector values read and write
 * through Toy.GetActualBehavior() cast to PlaneBehavior instead of the Behavior property, and
 * their readers return null when that cast fails. Private fitType helpers supply the current fit
 * algorithm, a command to change it and an enabled rule.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Localization;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Fitting.Geometry;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur("PlaneBehaviorSettingsViewModel")]
    public class PlaneBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<PlaneBehavior>, IPlanarSettingBehaviorViewModel
    {
        /// <summary>
        /// Every FitType value, ordered by underlying value as Enum.GetValues returns them; it is
        /// computed once for the type and shared by all instances.
        /// </summary>
        private static readonly List<PlaneFit.FitType> _fitTypes = typeof(PlaneFit.FitType).GetEnumValues().OfType<PlaneFit.FitType>().ToList();

        protected PlaneBehaviorSettingsViewModel(BlurSerializer s) : base(s)
        {

        }

        public PlaneBehaviorSettingsViewModel(IFacade facade, Construction toy, PlaneBehavior beh)
            : base(facade, toy, beh)
        {
        }

        /// <summary>
        /// Returns the live planar settings object on each read, while the bindable below is
        /// cached.
        /// </summary>
        public GeometryPlanarSettings PlanarSettings => Behavior.PlaneBehaviorSettings.Planar;

        private PlanarSettingsBindable _planarSettings;

        [Drillable(Group.Geomfit_Settings)]
        public PlanarSettingsBindable PlanarSettingsBindable => this._planarSettings ?? (this._planarSettings = new PlanarSettingsBindable(_facade, Toy, () => Behavior.PlaneBehaviorSettings.Planar));

        private LengthValue _constructedPlaneOffset;

        #region Output

        [Property(Group.Output, true, 35, null, CompositeGroup.None, false, false, PreferedTemplate = "TextEntryLabelLeft")]
        public LengthValue ConstructedPlaneOffset => _constructedPlaneOffset ?? (_constructedPlaneOffset = new LengthValue(() => _facade, () =>  PropertyStrings.Plane_Offset, DisplayPropertyTooltip.None, false)
        {
            DataSource = constructedPlaneOffset,
            CommandWhenChanged = (double val) => new SetPropertyOrFieldCommand(_facade, (this.Toy.GetActualBehavior() as PlaneBehavior).TypedSettings, "PlaneOffset", val, this.Toy),
            VisibilityCheck = () => this.Behavior.EvaluatesToMethod(ConstructionMethod.OffsetPlane),
            EnabledCheck = () => !this.Toy.Locked,
        }
        );

        /// <summary>
        /// The null-conditional yields null rather than an exception when the actual behavior is
        /// not a PlaneBehavior.
        /// </summary>
        private double? constructedPlaneOffset() => (this.Toy.GetActualBehavior() as PlaneBehavior)?.PlaneBehaviorSettings.PlaneOffset;

        private BoolValue _oppositeBisectorPlane;

        /// <summary>
        /// Order 3 places this among the first entries of the Output group. It is shown only for
        /// the PlanePlaneBisector method, the only one that reads it.
        /// </summary>
        [Property(Group.Output, true, 3, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue OppositeBisectorPlane => this._oppositeBisectorPlane ?? (this._oppositeBisectorPlane = new BoolValue(() => PropertyStrings.Opposite_Bisector_Plane, DisplayPropertyTooltip.None)
        {
            DataSource = oppositeBisectorPlane,
            CommandWhenChanged = (bool val) => new SetPropertyOrFieldCommand(_facade, (this.Toy.GetActualBehavior() as PlaneBehavior).TypedSettings, "OppositeBisectorPlane", val, this.Toy),
            VisibilityCheck = () => this.Behavior.EvaluatesToMethod(ConstructionMethod.PlanePlaneBisector),
            EnabledCheck = () => !this.Toy.Locked,
        }
        );

        private SelectableValue<NVector3.Component> _fromObjectAxis;

        /// <summary>
        /// Offers the same X, Y and Z choice as the line settings, but reads it from
        /// PlaneBehaviorSettings.FromObjectAxis and sits at order 10 in the Inputs group; it is
        /// shown only for FromObjectAxis.
        /// </summary>
        [Property(Group.Inputs, true, 10, null, CompositeGroup.None, false, false, PreferedTemplate = "SelectableValueLabelLeft")]
        public SelectableValue<NVector3.Component> FromObjectAxis => _fromObjectAxis ?? (_fromObjectAxis = new SelectableValue<NVector3.Component>(false, () => new List<NVector3.Component>() { NVector3.Component.X, NVector3.Component.Y, NVector3.Component.Z }, () => Behavior.PlaneBehaviorSettings.FromObjectAxis, () => Strings.Axis, DisplayPropertyTooltip.None, null, null, null, null)
        {
            VisibilityCheck = () => this.Behavior.EvaluatesToMethod(ConstructionMethod.FromObjectAxis),
            NamerFunc = (NVector3.Component component) => component switch { NVector3.Component.X => "X", NVector3.Component.Y => "Y", _ => "Z" },
            CommandWhenChanged = (NVector3.Component val) => new SetPropertyOrFieldCommand(this._facade, this.Behavior.Settings, "FromObjectAxis", val, this.Toy),
            EnabledCheck = () => !this.Toy.Locked,
        }
        );

        /// <summary>
        /// Follows the same null-on-mismatch rule as constructedPlaneOffset and feeds the
        /// DataSource of OppositeBisectorPlane.
        /// </summary>
        private bool? oppositeBisectorPlane() => (this.Toy.GetActualBehavior() as PlaneBehavior)?.PlaneBehaviorSettings.OppositeBisectorPlane;
        #endregion Output

        #region FitType

        private SelectableValue<PlaneFit.FitType> _fitType;

        /// <summary>
        /// Reads the desired fit algorithm from the behavior's plane settings; the overload below
        /// turns a chosen value into a command that sets DesiredFitAlgorithm on TypedSettings.
        /// </summary>
        private PlaneFit.FitType fitType() => Behavior.PlaneBehaviorSettings.DesiredFitAlgorithm;
        private ICommandBase fitType(PlaneFit.FitType val) => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings, "DesiredFitAlgorithm", val,Toy);

        /// <summary>
        /// Editing the fit type is allowed whenever the toy is unlocked.
        /// </summary>
        private bool fitTypeEnabled() => !Toy.Locked;

        #endregion FitType
    }
}
