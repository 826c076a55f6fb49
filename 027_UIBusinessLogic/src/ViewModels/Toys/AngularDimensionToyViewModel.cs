/*
 * Builds the view model for an angular dimension toy. It turns the toy's arc geometry and its
 * toleranced criteria into the marks drawn in the scene, and exposes bindable property controls
 * for the nominal and actual angles and for an optional fixed drawing radius. GetDimensions takes
 * the nominal arc when there is one and falls back to the actual arc. A parallel or near-parallel
 * arc is drawn as a length mark, and any other arc as an angle arc. The override flag and radius
 * are saved after the base state and restored only when the saved schema is above zero.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Mapping;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Enums;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using System;
using UI.BusinessLogic.Bindables;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("AngularDimensionToyViewModel2", 1)]
    public class AngularDimensionToyViewModel : DimensionToyViewModel<AngularDimensionToy>, IOverrideAngleDimensionRadius
    {
        protected AngularDimensionToyViewModel(BlurSerializer s) : base(s)
        {
            // Data saved under schema 0 has neither field, so it keeps the defaults: override off
            // and a radius of 1.
            if (s.GetSavedSchema<AngularDimensionToyViewModel>(this) > 0)
            {
                // The read order must match Serialize: the bool first, then the double.
                OverrideDefaultRadius = s.ReadBool();
                DimensionRadius = s.ReadDouble();
            }
        }

        public AngularDimensionToyViewModel(AngularDimensionToy toy, IFacade facade) :
            base(toy, facade, VisibilityState.Visible)
        {
        }

        public override void Serialize(BlurSerializer s)
        {
            // The base state is written first so that the base constructor reads it back before
            // this class reads its own two fields.
            base.Serialize(s);
            s.Write(OverrideDefaultRadius);
            s.Write(DimensionRadius);
        }

        public override string IconResource => "AngularDimensionIcon";

        private LabelValue _dimensionRadiusControlText;
        private BoolValue _overrideDefaultRadiusDisplay;
        private LengthIterator _radiusDisplay;
        private AngleValue _angleNominalDisplay;
        private AngleValue _angleActualDisplay;
        public bool OverrideDefaultRadius { get; set; }
        /// <summary>
        /// Used as the drawing radius only while OverrideDefaultRadius is true; otherwise
        /// GetDimensions takes the arc's own radius.
        /// </summary>
        public double DimensionRadius { get; set; } = 1;

        public override ICalloutInformation CalloutInfo => _calloutInfo ??= new AngularDimensionToyCalloutInformation(this);

        public override List<DimensionableCharacteristic> GetDimensions()
        {
            // The nominal arc takes priority; with neither arc present the method returns null
            // rather than an empty list.
            DimensionArc geom = Toy.Nominal ?? Toy.Actual;
            if (geom == null) return null;

            // These stay null when there are no criteria or no tolerance result, so the mark shows
            // no values and no pass/fail state.
            bool? isInTolerance = null;
            string actual = null;
            string nominal = null;
            var critDim = GetTolerancedCriteria();
            if (!(critDim is null))
            {
                var tolResult = critDim.ToleranceResult?.Result;
                if (tolResult.HasValue)
                    isInTolerance = tolResult == TolResult.Pass;

                ICriteriaDouble crit = critDim.Criteria;
                var converter = Facade.Building.Converter;
                string ToDisplay(double? angle)
                {
                    var val = converter.ToDisplayAngle(angle);
                    var text = val.DisplayValue;
                    // Only the first extra representation for the current display angle unit is
                    // appended, directly after the formatted value.
                    var addInfoUnit = UnitOfAngle.GetAdditionalRepresentationsForUnit(converter.DisplayFormatter.AngleUnits).FirstOrDefault();
                    if (addInfoUnit != null)
                        text += addInfoUnit;
                    return text;
                }
                if (crit.Actual != null) actual = ToDisplay(crit.Actual);
                if (crit.Nominal != null) nominal = ToDisplay(crit.Nominal);
            }

            var result = new List<DimensionableCharacteristic>();
            // True only when the toy sits under an angular dimension feature toy that uses the
            // opposite angle.
            var isFeatureToyChild = Toy.IsChildOfAngularDimensionFeatureToy(out AngularDimensionFeatureToy featureToy) && featureToy.UseOppositeAngle;
            bool isNearParallel = false, isParallel = false;
            NVector3 originParallel = default, endpointParallel = default;
            NTransform frame = default;
            geom.IsParallelOrNearParallel(out isNearParallel, out isParallel, out originParallel, out endpointParallel, out frame);
            // A near-parallel arc always becomes a length mark. An exactly parallel arc becomes
            // one only when it is not such a child, so for that child the angle arc is drawn
            // instead.
            if (isNearParallel || (!isFeatureToyChild && isParallel))
            {
                // The label offset is half the distance between the two parallel points along
                // local x; points 8 apart give an offset of (4, 0, 0).
                var length = originParallel.Distance(endpointParallel);
                var displayChar = new DimensionableCharacteristicLength(DimensionableCharacteristicID.ParallelAngleDimensionID,
                    actual, nominal, isInTolerance, originParallel, endpointParallel, new NVector3(length / 2, 0, 0), frame);
                result.Add(displayChar);
            }
            else
            {
                const double startDeg = 0;
                // Because the start is 0, the arc runs from 0 to the span; a 30 degree arc is
                // drawn from 0 to 30.
                var span = startDeg + geom.SpanDeg;
                // With the override on and DimensionRadius 2.5, the arc is drawn at 2.5 whatever
                // geom.Radius is.
                var radius = OverrideDefaultRadius ? DimensionRadius : geom.Radius;
                var displayChar = new DimensionableCharacteristicAngle(DimensionableCharacteristicID.AngleID, actual, nominal,
                    isInTolerance, new NTransform(geom.Frame), radius, startDeg, span, geom);
                result.Add(displayChar);
            }

            return result;
        }

        /// <summary>
        /// The label, toggle and radius field share orderedGroup 55 and the same composite group,
        /// so they appear together as the radius controls.
        /// </summary>
        [Property(orderedGroup: 55, shouldNotify: true, compositeAssignment: CompositeGroup.AngularDimensionRadius)]
        public LabelValue DimensionRadiusControlText => _dimensionRadiusControlText ??=
            new(() => UI.Localization.PropertyStrings.Radius)
            {
                EnabledCheck = () => Toy.Locked == false // For whole label
            };

        /// <summary>
        /// Toggling goes through SetViewModelPropertyCommand on this view model rather than setting
        /// the property directly.
        /// </summary>
        [Property(orderedGroup: 55, shouldNotify: true, compositeAssignment: CompositeGroup.AngularDimensionRadius)]
        public BoolValue OverrideDefaultRadiusDisplay =>
            _overrideDefaultRadiusDisplay ??= new BoolValue(() => UI.Localization.Strings.Override, DisplayPropertyTooltip.None)
            {
                DataSource = () => OverrideDefaultRadius,
                CommandWhenChanged = value => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(OverrideDefaultRadius)),
                     new List<Toy>() { Toy }, toyVm => toyVm, value, () => UI.Localization.PropertyStrings.ToggleUseDefaultRadius),
                EnabledCheck = () => Toy.Locked == false // For Toggle Button
            };

        /// <summary>
        /// The field is editable only while the override is on and the toy is unlocked, and it
        /// rejects radii below 0.001.
        /// </summary>
        [Property(orderedGroup: 55, shouldNotify: true, compositeAssignment: CompositeGroup.AngularDimensionRadius)]
        public LengthIterator RadiusDisplay =>
            _radiusDisplay ??= new(() => Facade,
                new LengthValue(() => Facade, () => UI.Localization.PropertyStrings.Radius)
                {
                    DataSource = () => DimensionRadius,
                    EnabledCheck = () => OverrideDefaultRadius && Toy.Locked == false, // For whole control
                    MinValue = 0.001,
                    CommandWhenChanged = val => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(DimensionRadius)),
                    new List<Toy>() { Toy }, toyVm => toyVm, val, () => UI.Localization.PropertyStrings.ChangeDimensionRadius)
                }, value =>
                {
                    // This callback builds the same command as CommandWhenChanged but runs it at
                    // once with Do instead of returning it.
                    var commandGroup = new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(DimensionRadius)),
                        new List<Toy>() { Toy }, toyVm => toyVm, value, () => UI.Localization.PropertyStrings.ChangeDimensionRadius);
                    commandGroup.Do(default);
                })
            {
                // The step grows with the value: at a radius of 5 each step is 1, and at 0.5 it is
                // 0.1.
                StepSizeFunction = (x) => 0.2 * x
            };

        /// <summary>
        /// DataSource gives null when there is no nominal geometry or it is not an Arc; the control
        /// is hidden when there is no nominal at all.
        /// </summary>
        [Property(group: Group.Nominal, shouldNotify: true, orderedGroup: 5, styleKey: "TextEntryLabelLeft")]
        public AngleValue AngleNominalDisplay =>
            _angleNominalDisplay ??= new AngleValue(() => Facade, () => UI.Localization.PropertyStrings.Angle,
                DisplayPropertyTooltip.None, true)
            {
                DataSource = () => (Toy.Nominal as Arc)?.SpanDeg,
                VisibilityCheck = () => Toy.Nominal != null,
                EnabledCheck = () => Toy.Locked == false // For whole control
            };

        /// <summary>
        /// This mirrors the nominal control but reads the actual arc's span.
        /// </summary>
        [Property(group: Group.Actual, shouldNotify: true, orderedGroup: 5, styleKey: "TextEntryLabelLeft")]
        public AngleValue AngleActualDisplay =>
            _angleActualDisplay ??= new AngleValue(() => Facade, () => UI.Localization.PropertyStrings.Angle,
                    DisplayPropertyTooltip.None, true)
            {
                DataSource = () => (Toy.Actual as Arc)?.SpanDeg,
                VisibilityCheck = () => Toy.Actual != null,
                EnabledCheck = () => Toy.Locked == false // For whole control
            };
    }
}
