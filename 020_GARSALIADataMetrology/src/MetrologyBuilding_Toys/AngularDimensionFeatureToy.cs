/*
 * Computes an angular dimension between two input features and splits it into a 3D angle plus
 * rotations about the X, Y and Z axes of a reference frame. Compute resets the per-component
 * output dimensions, gathers nominal and actual inputs from the child toys, and turns each set
 * into a DimensionArc through MakeDimension. It then hands that arc to ApplyArcToDimension once
 * per component. The plane directions that AngleDimensionToytoToy stores in fields are read later
 * by ApplyArcToDimension, so an arc must be built before it is applied. Quadrant (0–3) and
 * UseOppositeAngle are persisted with the two arcs and steer which side of the inputs the arc
 * spans.
 */
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Dimensions;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    [Blur("AngularDimensionFeatureToy", 1)]
    public partial class AngularDimensionFeatureToy : DimensionFeatureToyWithOutput<Arc, AngularDimensionToy>
    {
        /// <summary>
        /// Directions of the two inputs, which ApplyArcToDimension compares with each reference
        /// axis; the plane-to-plane branch of AngleDimensionToytoToy fills them before building the
        /// arc.
        /// </summary>
        private NVector3 _primaryDirection;
        private NVector3 _secondaryDirection;

        /// <summary>
        /// When true, ApplyArcToDimension may turn the component arc 90° about the primary
        /// direction, and it keeps the component arc even when the projected span vectors are
        /// parallel.
        /// </summary>
        private bool _secondaryInputIsPlanar;

        #region Constructors

        public AngularDimensionFeatureToy()
        {
        }

        /// <summary>
        /// Reads in the same order Serialize writes: the two arcs, then UseOppositeAngle, then
        /// Quadrant.
        /// </summary>
        protected AngularDimensionFeatureToy(BlurSerializer s)
            : base(s)
        {
            int schema = s.GetSavedSchema(this);
            // A saved schema below 1 holds plain Arcs, which are wrapped with default extension
            // lines so both properties hold DimensionArcs like schema 1 and above.
            if (schema < 1)
            {
                var a = (Arc)s.ReadObject();
                var b = (Arc)s.ReadObject();

                NominalArc = DimensionArc.CreateWithDefaultExtensionLines(a);
                ActualArc = DimensionArc.CreateWithDefaultExtensionLines(b);
            }
            else
            {
                NominalArc = (DimensionArc)s.ReadObject();
                ActualArc = (DimensionArc)s.ReadObject();
            }
            UseOppositeAngle = s.ReadBool();
            Quadrant = s.ReadByte();
        }

        /// <summary>
        /// The arcs go before the flags; changing this order would break the reading constructor,
        /// which expects exactly this sequence.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(NominalArc);
            s.Write(ActualArc);
            s.Write(UseOppositeAngle);
            s.Write(Quadrant);
        }

        #endregion

        #region Stored Properties
        public bool UseOppositeAngle { get; set; }
        public byte Quadrant { get; set; }
        #endregion
        #region Properties

        public override string DescriptiveName => Strings.Angular_Dimension;
        /// <summary>
        /// Returns the quadrant after the current one, cycling 0→1→2→3→0, so Quadrant 3 gives 0.
        /// Quadrant itself is left unchanged, so the caller must assign the result.
        /// </summary>
        public byte NextQuadrant()
        {
            var nextQuadrant = (byte)(Quadrant + 1);
            if (nextQuadrant > 3)
            {
                nextQuadrant = 0;
            }

            return nextQuadrant;
        }

        public DimensionArc NominalArc { get; private set; }

        public DimensionArc ActualArc { get; private set; }
        #endregion

        #region public Functions

        /// <summary>
        /// Builds four criteria in a fixed order: the 3D span angle, then rotations about X, Y and
        /// Z taken from the arcs projected into frameOfRef. A missing arc leaves the matching
        /// Actual or Nominal null instead of dropping the criterion.
        /// </summary>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef)
        {
            var acriteria = new List<ICriteriaDouble>();

            var critODThreeD = new CriteriaAngle(new CriteriaId(Criteria.AngleBetween))
            {
                Actual = ActualArc?.SpanDeg,
                Nominal = NominalArc?.SpanDeg,
            };
            acriteria.Add(CreateCriteriaDouble(DimensionComponent.ThreeD, critODThreeD));

            NProjectedAngles nominalProjectedAngles = null;
            NProjectedAngles actualProjectedAngles = null;
            if (ActualArc != null)
            {
                var projectedActualArc = new Arc(ActualArc);
                if (NominalArc != null)
                {
                    // We want the angle measured between the two points, so if their directions point away, we need to flip one of the directions.
                    NVector3 projectedActualDir = projectedActualArc.GetDirection();
                    NVector3 nomDir = NominalArc.GetDirection();
                    // Example: a dot product of −0.9 between the actual and nominal directions
                    // reverses the actual arc before projection so both are projected with
                    // matching orientation; a dot of exactly 0 leaves it as it is.
                    if (projectedActualDir.Dot(ref nomDir) < 0)
                    {
                        projectedActualArc.ReverseArcDirection();
                    }
                }

                actualProjectedAngles = projectedActualArc.GetProjectedAngles(frameOfRef, false);
            }

            if (NominalArc != null)
            {
                nominalProjectedAngles = NominalArc.GetProjectedAngles(frameOfRef, false);
            }

            // Absolute values are used, so projected rotations of −30° and 30° both report 30°.
            var critODXRot = new CriteriaAngle(Criteria.RotationAboutX)
            {
                Actual = actualProjectedAngles is null ? null : Math.Abs(actualProjectedAngles.rX),
                Nominal = nominalProjectedAngles is null ? null : Math.Abs(nominalProjectedAngles.rX),
            };

            var critODYRot = new CriteriaAngle(Criteria.RotationAboutY)
            {
                Actual = actualProjectedAngles is null ? null : Math.Abs(actualProjectedAngles.rY),
                Nominal = nominalProjectedAngles is null ? null : Math.Abs(nominalProjectedAngles.rY),
            };

            var critODZRot = new CriteriaAngle(Criteria.RotationAboutZ)
            {
                Actual = actualProjectedAngles is null ? null : Math.Abs(actualProjectedAngles.rZ),
                Nominal = nominalProjectedAngles is null ? null : Math.Abs(nominalProjectedAngles.rZ),
            };

            acriteria.Add(CreateCriteriaDouble(DimensionComponent.X, critODXRot));
            acriteria.Add(CreateCriteriaDouble(DimensionComponent.Y, critODYRot));
            acriteria.Add(CreateCriteriaDouble(DimensionComponent.Z, critODZRot));

            return acriteria;
        }

        /// <summary>
        /// Pairs the angle criterion with the output dimension of one component; whatever
        /// GetDimension returns is passed on as it is.
        /// </summary>
        private ICriteriaDouble CreateCriteriaDouble(DimensionComponent dimensionComponent, CriteriaAngle criteriaAngle)
            => new CriteriaDoubleThatRepresentsToy(GetDimension(dimensionComponent), criteriaAngle);

        /// <summary>
        /// Returns null on success or a message naming the failure. Outputs are reset first, so a
        /// return before any arc is applied leaves every shown component invalid with no nominal or
        /// actual.
        /// </summary>
        public override string Compute(ComputeInformation computeInfo)
        {
            PrepareOutputsForComputation(computeInfo.ToyRemover);
            NominalArc = null;
            ActualArc = null;

            if (FrameOfRefIsNotValid())
            {
                return Strings.Invalid_frame_definition;
            }

            InputBucket data = GetInputBucket();

            (List<PhysicalToy> nominals, List<PhysicalToy> actuals, string errorMessage) =
                GetToysToDimension(data);

            // Too few inputs, or a mix of constructions and independent toys, ends the computation
            // here.
            if (errorMessage != null)
            {
                return errorMessage;
            }

            NominalArc = null;
            ActualArc = null;
            // Nominals are optional: an empty list or a null result from MakeDimension just leaves
            // NominalArc null, but an invalid nominal input stops the computation.
            if (TryToCreateDimension(nominals, out DimensionArc dimensionNominalArc, Quadrant,
                    out bool invalidNominalData))
            {
                NominalArc = dimensionNominalArc;
                ApplyDimensionToComponents(NominalArc, true);
            }
            else if (invalidNominalData)
            {
                return Strings.FailedToComputeDimension;
            }

            // Actuals are required: every failure returns a message, with invalid inputs reported
            // differently from an empty list or a failed build.
            if (TryToCreateDimension(actuals, out DimensionArc dimensionActual, Quadrant,
                    out bool invalidActualData))
            {
                ActualArc = dimensionActual;
                ApplyDimensionToComponents(ActualArc, false);
            }
            else
            {
                if (invalidActualData)
                {
                    return Strings.Insufficient_Data;
                }

                return Strings.FailedToComputeDimension;
            }

            return null;
        }

        /// <summary>
        /// An empty list returns false with hasInvalidPhysicalInputs still false, which lets
        /// callers tell missing data from invalid data. With all inputs valid, the outcome depends
        /// only on MakeDimension returning a non-null arc.
        /// </summary>
        public bool TryToCreateDimension(List<PhysicalToy> inputs, out DimensionArc arc, byte quadrant,
            out bool hasInvalidPhysicalInputs)
        {
            arc = null;
            hasInvalidPhysicalInputs = false;
            if (!inputs.Any())
            {
                return false;
            }

            if (inputs.Any(physicalToy => !physicalToy.Valid))
            {
                hasInvalidPhysicalInputs = true;
                return false;
            }

            arc = MakeDimension(inputs, quadrant);

            return arc != null;
        }

        /// <summary>
        /// ThreeD is applied last; the X, Y and Z passes store new DimensionArc objects built from
        /// arc, and only ThreeD stores arc itself.
        /// </summary>
        private void ApplyDimensionToComponents(DimensionArc arc, bool isNominal)
        {
            ApplyArcToDimension(arc, DimensionComponent.X, isNominal);
            ApplyArcToDimension(arc, DimensionComponent.Y, isNominal);
            ApplyArcToDimension(arc, DimensionComponent.Z, isNominal);
            ApplyArcToDimension(arc, DimensionComponent.ThreeD, isNominal);
        }

        /// <summary>
        /// Splits the ordered child toys into constructions and independent physical toys. Each
        /// construction adds its actual and its nominal-or-computed-nominal when present, while
        /// independent toys count only as actuals.
        /// </summary>
        public (List<PhysicalToy> nominals, List<PhysicalToy> actuals, string errorMessage) GetToysToDimension(InputBucket data)
        {
            var actualInputs = new List<PhysicalToy>();
            var nominalInputs = new List<PhysicalToy>();

            var (constructions, independentPhysicalToys) =
                DataExtractionHelpers.GetConstructionsAndIndependentPhysicalToys(data
                    .GetChildToysAndDrillContainersOrdered());

            // We don't have a valid solution to give back if there aren't at least 2 values
            if (constructions.Count + independentPhysicalToys.Count < 2)
            {
                return (nominalInputs, actualInputs, Strings.Angle_dimensions_require_two_or_more_inputs);
            }

            foreach (Construction construction in constructions)
            {
                PhysicalToy actualPhysicalToy = construction.GetActualPhysicalToy();
                if (actualPhysicalToy != null)
                {
                    actualInputs.Add(actualPhysicalToy);
                }

                PhysicalToy nominalOrComputedNominal = construction.GetNominalOrComputedNominal();
                if (nominalOrComputedNominal != null)
                {
                    nominalInputs.Add(nominalOrComputedNominal);
                }
            }

            actualInputs.AddRange(independentPhysicalToys);

            // Nominals are kept only when every construction supplied one and no independent toy
            // is present; for example, three constructions with two nominals give an empty nominal
            // list, so Compute builds only the actual arc.
            if (independentPhysicalToys.Any() || nominalInputs.Count < constructions.Count)
            {
                // Independent physical toys are present or a construction has no nominal, so no nominals are used
                nominalInputs.Clear();
            }

            // We don't allow mixing features and independent physical toys
            bool show_warning = constructions.Any() && !independentPhysicalToys.Any();
            show_warning |= independentPhysicalToys.Any() && !constructions.Any();

            // show_warning is true when the inputs are all constructions or all independent toys,
            // and then no message is returned; one construction plus one independent toy yields
            // the message even though actuals were gathered.
            return (nominalInputs, actualInputs, show_warning ? null : Strings.Supports_only_features_or_only_geometries);
        }

        /// <summary>
        /// Quadrant 0 keeps both extension lines as they are, 1 reverses A, 2 reverses both and 3
        /// reverses B; any other value changes neither.
        /// </summary>
        public void ApplyArcQuadrantToExtensionLines(uint quadrant, ExtensionLine extA, ExtensionLine extB)
        {

            // Determine which side of the extension lines the quadrant lies on
            switch (quadrant)
            {
                case 1:
                    extA.Direction = extA.Direction.Reverse();
                    break;
                case 2:
                    extA.Direction = extA.Direction.Reverse();
                    extB.Direction = extB.Direction.Reverse();
                    break;
                case 3:
                    extB.Direction = extB.Direction.Reverse();
                    break;
            }
        }

        /// <summary>
        /// Classifies localPt by its angle around the arc, measured from the X axis of the arc
        /// frame in its XY plane. With SpanDeg 60, points at 40°, 135°, 200° and 300° give 0, 1, 2
        /// and 3. The checks run in order, so when SpanDeg exceeds 180 quadrant 1 cannot occur. An
        /// angle outside every range leaves 255, and the method returns false.
        /// </summary>
        public static bool TryToFindQuadrant(Arc arc, NVector3 localPt, out byte quadrant)
        {
            quadrant = 255;
            NVector3 pt = !arc.Frame * localPt;

            // Dividing the Atan2 result by π/180 converts radians to degrees; for example, local
            // point (−1, 1) gives 135°.
            double angle = Math.Atan2(pt.y, pt.x) / (Math.PI / 180);
            angle = angle.UnwrapAngle360();

            double spanDeg = arc.SpanDeg;

            if (angle <= spanDeg)
            {
                quadrant = 0;
            }
            else if (angle <= 180)
            {
                quadrant = 1;
            }
            else if (angle <= 180 + spanDeg)
            {
                quadrant = 2;
            }
            else if (angle <= 360)
            {
                quadrant = 3;
            }

            return quadrant != 255;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Chooses an angle construction from the kinds of the two toys. Ray handling wins over
        /// plane handling: a toy with a valid direction and a reducible point is recast as a
        /// Cylinder through that point along that direction, and from then on it counts as a ray
        /// even if it is also planar.
        /// </summary>
        private DimensionArc AngleDimensionToytoToy(PhysicalToy firstToy, PhysicalToy secondToy, uint quadrant)
        {
            var ray0 = firstToy as IRay;
            var plane0 = firstToy as IPlanar;

            var ray1 = secondToy as IRay;
            var plane1 = secondToy as IPlanar;

            var firstReverseDirection = false;
            var secondReverseDirection = false;

            GeometryBase geo0 = firstToy.GetGeometry();
            // Reverse-direction flags come from the construction that owns each toy, when its
            // behavior settings carry them; only the ray-to-ray case passes them on.
            IReverseDirection reverseSetting =
                firstToy.GetConstructionForWhichIAmTheNominalOrActual()?.Behavior.Settings as IReverseDirection;
            if (reverseSetting != null)
            {
                firstReverseDirection = reverseSetting.ReverseDirection;
            }

            reverseSetting = secondToy.GetConstructionForWhichIAmTheNominalOrActual()?.Behavior.Settings as IReverseDirection;
            if (reverseSetting != null)
            {
                secondReverseDirection = reverseSetting.ReverseDirection;
            }

            GeometryBase geo1 = secondToy.GetGeometry();

            if (firstToy is IDirection toyWithDirection)
            {
                if (toyWithDirection.GetDirection().IsValid())
                {
                    if (firstToy is IPointReducible toyWithPointReducible)
                    {
                        var c0 = new Cylinder();
                        c0.Set(toyWithPointReducible.GetReduciblePoint(), toyWithDirection.GetDirection());
                        ray0 = c0;
                        geo0 = c0;
                    }
                }
            }

            if (secondToy is IDirection toyWithDirection1)
            {
                if (toyWithDirection1.GetDirection().IsValid())
                {
                    if (secondToy is IPointReducible toyWithPointReducible)
                    {
                        var c1 = new Cylinder();
                        c1.Set(toyWithPointReducible.GetReduciblePoint(), toyWithDirection1.GetDirection());
                        ray1 = c1;
                        geo1 = c1;
                    }
                }
            }

            if (ray0 != null && ray1 != null)
            {
                return AngleDimensionRayToRay(geo0, ray0, geo1, ray1, quadrant, firstReverseDirection,
                    secondReverseDirection);
            }

            if (ray0 != null && plane1 != null)
            {
                return AngleDimensionRayToPlane(geo0, ray0, geo1, plane1, quadrant);
            }

            // The arguments are swapped so the ray is always the first input to
            // AngleDimensionRayToPlane.
            if (plane0 != null && ray1 != null)
            {
                return AngleDimensionRayToPlane(geo1, ray1, geo0, plane0, quadrant);
            }

            if (plane0 != null && plane1 != null)
            {
                Plane plane = plane0.GetPlane();
                Plane plane2 = plane1.GetPlane();

                // Save the primary and secondary directions because they are used in the ApplyArcToDimension function.
                _primaryDirection = plane.GetDirection();
                _secondaryDirection = plane2.GetDirection();

                return AngleDimensionPlaneToPlane(geo0, plane, geo1, plane2, quadrant);
            }

            // Any other combination, such as a toy that is neither a ray nor planar, produces no
            // arc.
            return null;
        }

        /// <summary>
        /// Stores the arc, or a projection of it, as the nominal or actual of one component's
        /// output dimension. ThreeD takes the arc unchanged. X, Y and Z project the arc's span
        /// vectors onto the plane perpendicular to that axis of the reference frame and rebuild an
        /// arc from the projections, or store null when there is no angle about that axis.
        /// </summary>
        private void ApplyArcToDimension(DimensionArc arc, DimensionComponent component, bool isNominal)
        {
            AngularDimensionToy dimension = GetDimension(component);

            // A component with no dimension has nothing to fill.
            if (dimension is null)
            {
                return;
            }

            NVector3 primaryDirection = _primaryDirection;
            NVector3 secondaryDirection = _secondaryDirection;

            DimensionArc dimensionArcForConstraints;
            NTransform frameRef;

            if (component == DimensionComponent.ThreeD)
            {
                dimensionArcForConstraints = arc;
            }
            else
            {
                dimensionArcForConstraints = new DimensionArc(arc, null, null);

                var frameOfReference = GetFrameOfReference();
                // Without a frame of reference, the working frame of the building's converter is
                // used instead.
                frameRef = frameOfReference == null ? !GetMetrologyBuilding().Converter.WorkingFrameRef : !frameOfReference.Transform;

                NVector3 pInRefOrientation;
                if (component == DimensionComponent.X)
                {
                    pInRefOrientation = new NVector3(1, 0, 0);
                }
                else if (component == DimensionComponent.Y)
                {
                    pInRefOrientation = new NVector3(0, 1, 0);
                }
                else
                {
                    pInRefOrientation = new NVector3(0, 0, 1);
                }

                // xyz is the component's unit axis taken out of the reference frame, so it can be
                // compared with the input directions.
                NVector3 xyz = (!frameRef).MultiplyRot(pInRefOrientation);
                NVector3 normalizedXyz = xyz.Normalize();

                // If the direction of either input is parallel to the axis, there is no angle about that axis
                if (primaryDirection.AngleBetweenIgnoreSign(ref normalizedXyz).IsZeroWithinTolerance() ||
                    secondaryDirection.AngleBetweenIgnoreSign(ref normalizedXyz).IsZeroWithinTolerance())
                {
                    // This early return stores null but leaves Valid as it was.
                    if (isNominal)
                    {
                        dimension.Nominal = null;
                    }
                    else
                    {
                        dimension.Actual = null;
                    }

                    return;
                }


                // Pullout the 2 spans for the arc
                NVector3 spanVector1 = default;
                NVector3 spanVector2 = default;
                dimensionArcForConstraints.GetSpanVectors(ref spanVector1, ref spanVector2);



                //Check if you need to convert the xyz
                if (_secondaryInputIsPlanar && spanVector1.AngleBetweenIgnoreSign(ref normalizedXyz).IsZeroWithinTolerance())
                {
                    // When the secondary input is planar and the first span vector lies along the
                    // axis, the component arc's frame is turned 90° about the primary direction,
                    // and xyz becomes primary × axis.
                    var secondaryDirRotatedBy90 = new NTransform();
                    secondaryDirRotatedBy90.SetRotation(primaryDirection, 90);
                    dimensionArcForConstraints.Frame = secondaryDirRotatedBy90 * dimensionArcForConstraints.Frame;
                    xyz = primaryDirection.Cross(ref normalizedXyz);
                    xyz.Normalize();
                }

                // Express the 2 span vectors in the reference frame and drop the component along the axis.
                NVector3 x1 = frameRef.MultiplyRot(spanVector1);
                NVector3 x2 = frameRef.MultiplyRot(spanVector2);
                // Example for Z: span vectors (1,0,1) and (0,1,1) in the reference frame become
                // (1,0,0) and (0,1,0), which gives a 90° span about Z.
                if (component == DimensionComponent.X)
                {
                    x1 = new NVector3(0, x1.y, x1.z);
                    x2 = new NVector3(0, x2.y, x2.z);
                }
                else if (component == DimensionComponent.Y)
                {
                    x1 = new NVector3(x1.x, 0, x1.z);
                    x2 = new NVector3(x2.x, 0, x2.z);
                }
                else if (component == DimensionComponent.Z)
                {
                    x1 = x1.ZeroZComponent();
                    x2 = x2.ZeroZComponent();
                }

                // Parallel projections give null unless the input directions are parallel or the
                // secondary input is planar; in those cases a zero projected angle falls through
                // every branch, and the arc built from the input is stored unchanged.
                if (x1.AngleBetweenIgnoreSign(ref x2).IsZeroWithinTolerance() &&
                    !primaryDirection.AngleBetweenIgnoreSign(ref secondaryDirection).IsZeroWithinTolerance() &&
                    !_secondaryInputIsPlanar)
                {
                    dimensionArcForConstraints = null;
                }
                else if (x1.Length().IsZeroWithinTolerance() || x2.Length().IsZeroWithinTolerance())
                {
                    // A span vector lying along the axis projects to zero length and gives no
                    // direction to measure from.
                    dimensionArcForConstraints = null;
                }
                else if (!x1.AngleBetween(ref x2).IsZeroWithinTolerance())
                {
                    //go to frame and create arc deviation in the frame
                    NTransform invfr = !frameRef;
                    x1 = invfr.MultiplyRot(x1);
                    x2 = invfr.MultiplyRot(x2);



                    // The rebuilt frame has Z normal to both projections, X along the first
                    // projection and Y from z × x1, with the input arc's origin as its
                    // translation.
                    NVector3 xyz2 = x1.Cross(ref x2);
                    NVector3 newz = xyz2.Normalize();

                    //Axis direction for the new frame is the cross product of the slide and arc deviation
                    NVector3 newx = newz.Cross(ref x1);
                    NVector3 newy = newx.Normalize();

                    //compute frame rotation in new frame
                    var frr = new NTransform();
                    NTransform trans = frr;
                    NVector3 translation = arc.Frame.GetTranslation();
                    trans.SetTranslation(ref translation);
                    frr.SetAxes(x1.Normalize(), newy, newz);


                    dimensionArcForConstraints.Frame = frr;
                    // SpanDeg becomes the unsigned angle between the projections. UseOppositeAngle
                    // then reverses it, and only for rebuilt X, Y and Z arcs, never for ThreeD.
                    dimensionArcForConstraints.SpanDeg = x1.AngleBetween(ref x2);

                    if (UseOppositeAngle)
                    {
                        dimensionArcForConstraints.ReverseAngle();
                    }
                }
            }

            // This method only ever raises Valid and never lowers it, so a component stays valid
            // if either the nominal or the actual pass produced an arc.
            if (dimensionArcForConstraints != null)
            {
                dimension.Valid = true;
            }

            if (isNominal)
            {
                dimension.Nominal = dimensionArcForConstraints;
            }
            else
            {
                dimension.Actual = dimensionArcForConstraints;
            }
        }

        /// <summary>
        /// Runs at the start of Compute, so nominal and actual values from an earlier run are
        /// cleared before new ones are applied.
        /// </summary>
        protected override void PrepareOutputsForComputation(IRemoveFromBuilding toyRemover)
        {
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.X, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.Y, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.Z, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.ThreeD, toyRemover);
        }

        /// <summary>
        /// Unshown components lose their dimension. Shown ones are fetched and reset to no nominal,
        /// no actual and invalid, so a component that Compute cannot fill stays invalid.
        /// </summary>
        protected override void DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent component, IRemoveFromBuilding toyRemover)
        {
            if (!ShownComponents.HasFlag(component))
            {
                DeleteDimension(component, toyRemover);
                return;
            }

            AngularDimensionToy angle = GetDimension(component, true);
            angle.Nominal = null;
            angle.Actual = null;
            angle.Valid = false;
        }

        #endregion

        #region FrameworkToy Overrides

        /// <summary>
        /// Exposes the dimension arcs as the output Arc type; both are null until Compute builds
        /// them.
        /// </summary>
        public override Arc GetActual() => ActualArc;

        public override Arc GetNominal() => NominalArc;

        #endregion
    }
}
