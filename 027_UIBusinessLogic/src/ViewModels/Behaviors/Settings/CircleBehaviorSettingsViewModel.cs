/*
 * Exposes a circle behavior's settings as editable display values for a construction's property
 * panel. Each value reads its state through a DataSource lambda from
 * Behavior.CircleBehaviorSettings. A user edit returns a SetPropertyOrFieldCommand that writes the
 * pending BuildingValue back to the settings, with Toy passed to the command. Most values are
 * created lazily on first property access and cached in their field, but both constructors build
 * the quadrant selector. Visibility follows which construction method the behavior evaluates to,
 * and most inputs are disabled while Toy is locked.
 */
#region namespaces

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology.Constructions;

#endregion

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur]
    public class CircleBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<CircleBehavior>, IPlanarSettingBehaviorViewModel
    {
        #region fields

        private BoolValue _useNominalForProjectionPlane;
        private LengthValue _desiredRadiusDisplay;
        /// <summary>
        /// This field is readonly, so only a constructor can assign it. CommonInit fills it through
        /// an out parameter so that both constructors share the same setup.
        /// </summary>
        private readonly SelectableValue<Quadrant> _desiredQuadrantDisplay;
        private RadialSettingsBindable _radialSettings;
        private PlanarSettingsBindable _planarSettings;
        private SelectableValue<CircleFit.FitType> _fitType;
        private LabelValue _lockRadiusLabel;
        private BoolValue _useLockedRadius;
        private LengthValue _lockedRadius;

        #endregion

        #region constructors

        /// <summary>
        /// This is the deserializing constructor. After the base has read its state, the quadrant
        /// selector is built here exactly as in the public constructor.
        /// </summary>
        protected CircleBehaviorSettingsViewModel(BlurSerializer s) : base(s)
        {
            CommonInit(out _desiredQuadrantDisplay);
        }

        public CircleBehaviorSettingsViewModel(IFacade facade, Construction toy, CircleBehavior beh): base(facade, toy, beh)
        {
            CommonInit(out _desiredQuadrantDisplay);
        }


        /// <summary>
        /// Builds the quadrant selector. It is shown only when the behavior evaluates to the
        /// circle from tangent lines at radius, the only method that reads the quadrant.
        /// </summary>
        private void CommonInit(out SelectableValue<Quadrant> desiredQuadrant)
        {
            // The lambdas run later, so Behavior is read each time the selector refreshes rather
            // than once here. The options and their display names both come from QuadrantHelper.
            desiredQuadrant = new SelectableValue<Quadrant>(false, () => QuadrantHelper.Options, 
                () => Behavior.CircleBehaviorSettings.DesiredQuadrant, () => PropertyStrings.Quadrant, DisplayPropertyTooltip.CircleFromTangentLinesQuadrantTooltip, null, namer: QuadrantHelper.Namer);
            desiredQuadrant.VisibilityCheck = () => Behavior.EvaluatesToMethod(ConstructionMethod.FromTangentLinesAtRadius);
            // A change writes the chosen quadrant into the settings object by member name through
            // a command, rather than setting it directly.
            desiredQuadrant.CommandWhenChanged = val => new SetPropertyOrFieldCommand(_facade, Behavior.CircleBehaviorSettings, nameof(CircleBehaviorSettings.DesiredQuadrant), val, Toy);
        }
        #endregion

        #region properties

        /// <summary>
        /// The bindable is created once and cached in the base's field. Toy is cast with as, so a
        /// Toy that is not a GeometryConstruction reaches the bindable as null.
        /// </summary>
        [Drillable(Group.None)]
         public override IGeometryConstructionCloudExtractionSettingsBindable CloudExtractionSettingsBindable => _cloudExtractionSettingsBindable ?? (_cloudExtractionSettingsBindable = new CircleGeometryConstructionCloudExtractionSettingsBindable(_facade, Toy as GeometryConstruction));

        /// <summary>
        /// The checkbox can be used only when a nominal exists or can be computed and the
        /// construction is unlocked. It is shown only for the single-point circle method.
        /// </summary>
        [Property(Group.Inputs, true, 55, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue UseNominalForProjectionPlane => _useNominalForProjectionPlane ?? (_useNominalForProjectionPlane = new BoolValue(() => PropertyStrings.UseNominalForCirclePlane,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => Behavior.CircleBehaviorSettings.UseNominalCircleForSinglePointCircleProjectionPlane,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings, "UseNominalCircleForSinglePointCircleProjectionPlane", _useNominalForProjectionPlane.BuildingValue ,Toy),
            VisibilityCheck = () => Behavior.EvaluatesToMethod(ConstructionMethod.SinglePointCircle),
            EnabledCheck = () => Toy.GetNominalOrComputedNominal() != null && !Toy.Locked
        });

        /// <summary>
        /// The desired radius is shown for both methods that read it: at radius on a cone and from
        /// tangent lines at radius. MinValue keeps the
        /// radius strictly positive, so zero is rejected.
        /// </summary>
        [Property(Group.Inputs, true, 60, PreferedTemplate = "TextEntryLabelLeft")]
        public LengthValue DesiredRadiusDisplay => _desiredRadiusDisplay ?? (_desiredRadiusDisplay = new LengthValue(() => _facade, () => PropertyStrings.DesiredRadius, DisplayPropertyTooltip.None)
        {
            DataSource = () => Behavior.CircleBehaviorSettings.DesiredRadius,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.CircleBehaviorSettings,  nameof(Behavior.CircleBehaviorSettings.DesiredRadius),_desiredRadiusDisplay.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked,
            MinValue = 1e-14,
            VisibilityCheck = () => Behavior.EvaluatesToMethod(ConstructionMethod.AtRadiusOnCone) || Behavior.EvaluatesToMethod(ConstructionMethod.FromTangentLinesAtRadius)
        });

        /// <summary>
        /// This returns the selector built in CommonInit. Unlike the other values it is not created
        /// lazily, so it is already set once either constructor has run.
        /// </summary>
        [Property(Group.Inputs, true, 65, PreferedTemplate = "SelectableValueLabelLeft")]
        public SelectableValue<Quadrant> DesiredQuadrantDisplay => _desiredQuadrantDisplay;

        /// <summary>
        /// This exposes the planar settings object itself, with no display wrapper around it.
        /// PlanarSettingsBindable wraps the same object for editing.
        /// </summary>
        public GeometryPlanarSettings PlanarSettings => Behavior.CircleBehaviorSettings.Planar;

        /// <summary>
        /// The bindable receives a function rather than the radial settings object, so each call
        /// reads whatever Radial object CircleBehaviorSettings holds at that moment.
        /// </summary>
        [Drillable(Group.Geomfit_Settings)]
        public RadialSettingsBindable RadialSettings => _radialSettings ?? (_radialSettings = new RadialSettingsBindable(_facade, Toy, () => Behavior.CircleBehaviorSettings.Radial));

        /// <summary>
        /// This uses the same lazy, function-based pattern as RadialSettings, applied to the planar
        /// settings.
        /// </summary>
        [Drillable(Group.Geomfit_Settings)]
        public PlanarSettingsBindable PlanarSettingsBindable => _planarSettings ?? (_planarSettings = new PlanarSettingsBindable(_facade, Toy, () => Behavior.CircleBehaviorSettings.Planar));

        private static readonly List<CircleFit.FitType> FitTypes = Enum.GetValues(typeof(CircleFit.FitType)).OfType<CircleFit.FitType>().ToList();

        private CircleFit.FitType FitTypeGetter()
        {
            return Behavior.CircleBehaviorSettings.DesiredFitAlgorithm;
        }

        private ICommandBase FitTypeSetter()
        {
            return new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings, nameof(Behavior.CircleBehaviorSettings.DesiredFitAlgorithm), _fitType.CurrentSelection, Toy);
        }

        private bool IsFitTypeEnabled()
        {
            return !Toy.Locked;
        }

        private bool IsLockRadiusLabelEnabled()
        {
            return !Toy.Locked;
        }

        /// <summary>
        /// This checkbox shares its composite group and order with LockedRadius. Its pending
        /// BuildingValue decides whether LockedRadius can be edited.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 50, Composite = CompositeGroup.LockedRadius)]
        public BoolValue UseLockedRadius => _useLockedRadius ?? (_useLockedRadius = new BoolValue(() => PropertyStrings.UseLockRadius, DisplayPropertyTooltip.None)
        {
            DataSource = () => Behavior.CircleBehaviorSettings.UseLockedRadius,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.CircleBehaviorSettings,  nameof(Behavior.CircleBehaviorSettings.UseLockedRadius), _useLockedRadius.BuildingValue,
              Toy),
            EnabledCheck = () => !Toy.Locked
        });

        /// <summary>
        /// The field is enabled only while Toy is unlocked and the checkbox's current BuildingValue
        /// is true, so ticking the box enables it before any command is applied. MinValue 1e-14
        /// keeps the locked radius above zero, as it does for DesiredRadius.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 50, Composite = CompositeGroup.LockedRadius)]
        public LengthValue LockedRadius => _lockedRadius ?? (_lockedRadius = new LengthValue(()=> _facade, ()=>PropertyStrings.LockRadius, DisplayPropertyTooltip.None)
        {
            DataSource = () => Behavior.CircleBehaviorSettings.LockedRadius,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade,  Behavior.CircleBehaviorSettings, nameof(Behavior.CircleBehaviorSettings.LockedRadius), _lockedRadius.BuildingValue,
                  Toy),
            EnabledCheck = () => !Toy.Locked && UseLockedRadius.BuildingValue,
            MinValue = 1e-14
        });
        #endregion
    }
}
