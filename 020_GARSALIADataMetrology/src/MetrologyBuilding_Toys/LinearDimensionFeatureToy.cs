/*
 * Builds a linear dimension between two inputs as a nominal and an actual 3D line, splits each
 * into X, Y, Z, XY, XZ and YZ component lines, and reports their lengths as criteria. Compute
 * drives everything. It clears all lines and the min/max state and checks the frame. It then
 * either builds a thickness dimension from two point-behavior constructions or gathers two inputs
 * through GetPhysicalToysToDimension. From those inputs it records start/end offsets and normals,
 * builds each 3D line and hands it to ApplyLine. The lines and settings persist through the
 * serializer constructor and Serialize, which must keep the same field order.
 * GetCriteriaSetInFrame and GetActual/GetNominal read the state the last Compute left behind.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.GDT;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    [Blur("LinearDimensionFeatureToy", 1)]
    public partial class LinearDimensionFeatureToy : DimensionFeatureToyWithOutput<Line, LinearDimensionToy>
    {
        #region Overrides

        /// <summary>
        /// The length arrays hold two slots: index 0 for nominal and index 1 for actual, matching
        /// how GetCriteriaSetInFrame reads them. Setting the max slots to double.MinValue marks
        /// that no min/max criteria exist yet.
        /// </summary>
        public LinearDimensionFeatureToy()
        {
            _minLength = new double[2];
            _maxLength = new double[2];
            SetNoMixMaxCriteria();         
        }

        /// <summary>
        /// Reads fields in exactly the order Serialize writes them after the base data, so any
        /// field added to one side must be added at the same position on the other.
        /// </summary>
        protected LinearDimensionFeatureToy(BlurSerializer s)
            : base(s)
        {
            var schema = s.GetSavedSchema<LinearDimensionFeatureToy>(this);
            ThicknessDimension = s.ReadBool();
            StartPointPlacement = s.Read<DimensionPointPlacement>();
            EndPointPlacement = s.Read<DimensionPointPlacement>();
            StartPointActualOffset = s.ReadDouble();
            EndPointActualOffset = s.ReadDouble();
            StartPointNominalOffset = s.ReadDouble();
            EndPointNominalOffset = s.ReadDouble();
            StartPointOffsetOverride = s.ReadDouble();
            EndPointOffsetOverride = s.ReadDouble();
            UseStartPointOffsetOverride = s.ReadBool();
            UseEndPointOffsetOverride = s.ReadBool();
            _minLength = s.ReadArray<double>();
            _maxLength = s.ReadArray<double>();
            _nominalLine3D = (Line)s.ReadObject();
            _actualLine3D = (Line)s.ReadObject();
            // Schema 0 data stops after the two 3D lines, so the component lines stay null until
            // the next Compute fills them.
            if (schema > 0)
            {
                _nominalLineX = (Line)s.ReadObject();
                _actualLineX = (Line)s.ReadObject();
                _nominalLineY = (Line)s.ReadObject();
                _actualLineY = (Line)s.ReadObject();
                _nominalLineZ = (Line)s.ReadObject();
                _actualLineZ = (Line)s.ReadObject();
                _nominalLineXY = (Line)s.ReadObject();
                _actualLineXY = (Line)s.ReadObject();
                _nominalLineXZ = (Line)s.ReadObject();
                _actualLineXZ = (Line)s.ReadObject();
                _nominalLineYZ = (Line)s.ReadObject();
                _actualLineYZ = (Line)s.ReadObject();
            }
        }

        /// <summary>
        /// Always writes every component line, so data written here is read back through the schema
        /// &gt; 0 branch of the serializer constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(ThicknessDimension);
            s.Write(StartPointPlacement);
            s.Write(EndPointPlacement);
            s.Write(StartPointActualOffset);
            s.Write(EndPointActualOffset);
            s.Write(StartPointNominalOffset);
            s.Write(EndPointNominalOffset);
            s.Write(StartPointOffsetOverride);
            s.Write(EndPointOffsetOverride);
            s.Write(UseStartPointOffsetOverride);
            s.Write(UseEndPointOffsetOverride);
            s.Write(_minLength);
            s.Write(_maxLength);
            s.Write(_nominalLine3D);
            s.Write(_actualLine3D);
            s.Write(_nominalLineX);
            s.Write(_actualLineX);
            s.Write(_nominalLineY);
            s.Write(_actualLineY);
            s.Write(_nominalLineZ);
            s.Write(_actualLineZ);
            s.Write(_nominalLineXY);
            s.Write(_actualLineXY);
            s.Write(_nominalLineXZ);
            s.Write(_actualLineXZ);
            s.Write(_nominalLineYZ);
            s.Write(_actualLineYZ);
        }

        public override string DescriptiveName
        {
            get { return Strings.Linear_Dimension; }
        }
        #endregion
        #region Public Properties

        public bool ThicknessDimension { get; set; }
        public Line NominalLine3D => _nominalLine3D;
        #endregion
        #region Protected Methods

        /// <summary>
        /// A component that is not shown has its dimension deleted. A shown one is fetched and
        /// emptied and marked invalid, so it carries no stale lines from an earlier run until
        /// ApplyLine refills it.
        /// </summary>
        protected override void DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent component, IRemoveFromBuilding toyRemover)
        {
            if (!ShownComponents.HasFlag(component))
            {
                DeleteDimension(component, toyRemover);
                return;
            }

            var dimToy = GetDimension(component, true);
            dimToy.Valid = false;
            dimToy.Nominal = null;
            dimToy.Actual = null;
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// double.MinValue serves as the "unset" marker. HasMinMaxCriteria reports true as soon as
        /// either max slot holds any larger value, so after this call it is false until something
        /// stores a real maximum.
        /// </summary>
        private void SetNoMixMaxCriteria()
        {
            _maxLength[0] = _maxLength[1] = double.MinValue;
        }
        private bool HasMinMaxCriteria
        {
            get { return _maxLength[0] > double.MinValue || _maxLength[1] > double.MinValue; }
        }
        #endregion

        #region Private Methods

        /// <summary>The main Compute method for a LinearDimensionFeatureToy.</summary>
        /// <param name="computeInfo">Holds information such as the ToyRemover</param>
        public override string Compute(ComputeInformation computeInfo)
        {
            // Reset first so the ThicknessDimension check near the end of Compute reflects only
            // this run.
            didThickness = false;
            PrepareOutputsForComputation(computeInfo.ToyRemover);
            // Clearing every line before any early return means a failed run leaves GetNominal,
            // GetActual and the criteria with null lines rather than results from a previous
            // computation.
            SetNoMixMaxCriteria();
            _nominalLine3D = _actualLine3D = _nominalLineX = _actualLineX = _nominalLineY = _actualLineY = _nominalLineZ = _actualLineZ = _nominalLineXY = _actualLineXY = _nominalLineXZ = _actualLineXZ = _nominalLineYZ = _actualLineYZ = null;

            // Compute reports failure as a message string and success as null, so each early
            // return here is an error text.
            if (FrameOfRefIsNotValid())
            {
                return Strings.Invalid_frame_definition;
            }

            InputBucket inputBucket = GetInputBucket();

            #region Line calculation

            // The thickness path needs exactly two GeometryConstructions with point behavior among
            // the input bucket's children, including those inside containers. Any other count
            // returns the thickness error.
            if (ThicknessDimension)
            {
                var lines = inputBucket.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>().Where(f => f.Behavior is PointBehavior).ToList();
                if (lines.Count == 2)
                {
                    // Offsets and normals are filled only for the side whose line was actually
                    // built, so a thickness run with only an actual line leaves the nominal
                    // offsets untouched.
                    if (BuildThicknessDimension(out var nominalLine, out var actualLine, lines[0], lines[1]))
                    {
                        _nominalLine3D = nominalLine;
                        _actualLine3D = actualLine;
                        if (_nominalLine3D != null)
                        {
                            StartPointNominalOffset = DetermineOffsetForToyType(lines[0].GetNominalOrComputedNominal(), true, out StartNominalNormalDirection);
                            EndPointNominalOffset = DetermineOffsetForToyType(lines[1].GetNominalOrComputedNominal(), true, out EndNominalNormalDirection);
                            _nominalNormal = DetermineNormal(new HashSet<PhysicalToy>{ lines[0].GetNominalOrComputedNominal(), lines[1].GetNominalOrComputedNominal() }, _nominalLine3D.GetDirection());
                        }
                        if (_actualLine3D != null)
                        {
                            StartPointActualOffset = DetermineOffsetForToyType(lines[0].GetActual(), false, out StartActualNormalDirection);
                            EndPointActualOffset = DetermineOffsetForToyType(lines[1].GetActual(), false, out EndActualNormalDirection);
                            _actualNormal = DetermineNormal(new HashSet<PhysicalToy>{ lines[0].GetActualPhysicalToy(), lines[1].GetActualPhysicalToy() }, _actualLine3D.GetDirection());
                        }
                        // Each ApplyLine call returns early when its 3D line is null, so calling
                        // both is harmless when only one side exists.
                        didThickness = true;
                        ApplyLine(true);
                        ApplyLine(false);
                    }
                    else
                    {
                        return Strings.Thickness_measurement_not_possible_with_the_given_data;
                    }
                }
                else
                {
                    return Strings.Thickness_measurement_not_possible_with_the_given_data;
                }
            }
            else
            {
                // The helper returns null sets on error and for a missing side. Replacing them
                // with empty sets lets the Any and Count checks below run without null tests.
                var (listOfNominalInputs, listOfActualInputs, errorMessage) = GetPhysicalToysToDimension();
                listOfNominalInputs ??= new HashSet<PhysicalToy>();
                listOfActualInputs ??= new HashSet<PhysicalToy>();

                if (errorMessage is not null)
                {
                    return errorMessage;
                }

                // The start offset comes from the first entry of the set and the end offset from
                // the last, and the end offset only when there are two entries. If both inputs
                // resolve to the same object, the set holds one entry and only the start offset is
                // computed.
                if (listOfNominalInputs.Any())
                {
                    StartPointNominalOffset = DetermineOffsetForToyType(listOfNominalInputs.First(), true, out StartNominalNormalDirection);
                }
                if (listOfNominalInputs.Count > 1)
                {
                    EndPointNominalOffset = DetermineOffsetForToyType(listOfNominalInputs.Last(), true, out EndNominalNormalDirection);
                }
                if (listOfActualInputs.Any())
                {
                    StartPointActualOffset = DetermineOffsetForToyType(listOfActualInputs.First(), false, out StartActualNormalDirection);
                }
                if (listOfActualInputs.Count > 1)
                {
                    EndPointActualOffset = DetermineOffsetForToyType(listOfActualInputs.Last(), false, out EndActualNormalDirection);
                }
                // The nominal line is built only when none of the nominal inputs is invalid.
                // ApplyLine still runs but does nothing if no line was made.
                if (listOfNominalInputs.Any())
                {
                    if (!inputBucket.AreAnyPhysicalInputsInvalid(listOfNominalInputs))
                    {
                        _nominalLine3D = MakeDimension(listOfNominalInputs, true);
                        if (_nominalLine3D != null)
                        {
                            _nominalNormal = DetermineNormal(listOfNominalInputs, _nominalLine3D.GetDirection());
                        }
                    }
                    ApplyLine(true);
                }
                // Invalid actual inputs end the run with Insufficient_Data even when a nominal
                // line was built. By that point the nominal component lines have already been
                // applied.
                if (inputBucket.AreAnyPhysicalInputsInvalid(listOfActualInputs))
                {
                    return Strings.Insufficient_Data;
                }
                _actualLine3D = MakeDimension(listOfActualInputs, false);
                if (_actualLine3D != null)
                {
                    _actualNormal = DetermineNormal(listOfActualInputs, _actualLine3D.GetDirection());
                }
                ApplyLine(false);
            }
            #endregion
            // A thickness request that never reached the successful branch is reported as a
            // failure, separate from the missing-data case below.
            if (ThicknessDimension && !didThickness)
            {
                return Strings.Fail;
            }
            // Success needs at least one of the two 3D lines. For example, valid actual inputs
            // with no nominal inputs still return null.
            if (_nominalLine3D == null && _actualLine3D == null)
            {
                return Strings.Insufficient_Data;
            }

            return null;
        }

        /// <summary>
        /// Derives every component line from the chosen 3D line through ApplyLineToDimension.
        /// ThreeD goes last because its out argument writes back into the 3D field itself, and the
        /// six component calls must all read the line as MakeDimension or BuildThicknessDimension
        /// produced it.
        /// </summary>
        private void ApplyLine(bool nominal)
        {
            var line3D = nominal ? _nominalLine3D : _actualLine3D;
            if (line3D == null) return;
            if (nominal)
            {
                ApplyLineToDimension(_nominalLine3D, out _nominalLineX, DimensionComponent.X, true);
                ApplyLineToDimension(_nominalLine3D, out _nominalLineY, DimensionComponent.Y, true);
                ApplyLineToDimension(_nominalLine3D, out _nominalLineZ, DimensionComponent.Z, true);
                ApplyLineToDimension(_nominalLine3D, out _nominalLineXY, DimensionComponent.XY, true);
                ApplyLineToDimension(_nominalLine3D, out _nominalLineXZ, DimensionComponent.XZ, true);
                ApplyLineToDimension(_nominalLine3D, out _nominalLineYZ, DimensionComponent.YZ, true);
                ApplyLineToDimension(_nominalLine3D, out _nominalLine3D, DimensionComponent.ThreeD, true);
            }
            else
            {
                ApplyLineToDimension(_actualLine3D, out _actualLineX, DimensionComponent.X, false);
                ApplyLineToDimension(_actualLine3D, out _actualLineY, DimensionComponent.Y, false);
                ApplyLineToDimension(_actualLine3D, out _actualLineZ, DimensionComponent.Z, false);
                ApplyLineToDimension(_actualLine3D, out _actualLineXY, DimensionComponent.XY, false);
                ApplyLineToDimension(_actualLine3D, out _actualLineXZ, DimensionComponent.XZ, false);
                ApplyLineToDimension(_actualLine3D, out _actualLineYZ, DimensionComponent.YZ, false);
                ApplyLineToDimension(_actualLine3D, out _actualLine3D, DimensionComponent.ThreeD, false);
            }
        }

        /// <summary>
        /// Gathers the nominal and actual physical toys of the two inputs to dimension between, or an error message when the inputs are not usable.
        /// </summary>
        private (HashSet<PhysicalToy> listOfNominalInputs, HashSet<PhysicalToy> listOfActualInputs, string errorMessage) GetPhysicalToysToDimension()
        {
            // A side of the dimension is usable only when both inputs supply a toy for it;
            // otherwise the side is null. Two equal toys collapse into a one-entry set.
            static HashSet<PhysicalToy> CreateListForValidInputs(PhysicalToy toy1, PhysicalToy toy2)
            {
                if (toy1 == null || toy2 == null)
                {
                    return null;
                }

                return new HashSet<PhysicalToy>() { toy1, toy2 };
            }

            // Splits the input children into constructions and free-standing physical toys. The
            // checks that follow require exactly two inputs in total, all of one kind.
            var (constructions, independentPhysicalToys) = DataExtractionHelpers.GetConstructionsAndIndependentPhysicalToys(GetInputBucket().GetChildToysAndDrillContainers());

            var totalChildren = constructions.OfType<GeometryConstruction>().ToList();

            if ((totalChildren.Count + independentPhysicalToys.Count) != 2)
            {
                return (null, null, Strings.Linear_dimensions_require_two_inputs);
            }

            if (totalChildren.Any() && independentPhysicalToys.Any())
            {
                return (null, null, Strings.Supports_only_features_or_only_geometries);
            }

            // Two independent physical toys are treated as actual data only, with no nominal set.
            // Compute turns the missing set into an empty one, so only an actual line can result.
            if (independentPhysicalToys.Count == 2)
            {
                return (null, new HashSet<PhysicalToy>() {independentPhysicalToys.First(), independentPhysicalToys.Last()}, null);
            }

            // Each construction contributes its actual toy and its nominal-or-computed toy, and
            // either may be null.
            var listOfPhysicalChildren = new List<(PhysicalToy actual, PhysicalToy nominalOrComputed)>();
            foreach (var c in totalChildren)
            {
                var actual = c.GetActualPhysicalToy();

                var nominalOrCommputedNominal = c.GetNominalOrComputedNominal();

                listOfPhysicalChildren.Add((actual, nominalOrCommputedNominal));
            }

            if (listOfPhysicalChildren.Count == 2)
            {
                var input1 = listOfPhysicalChildren[0];
                var input2 = listOfPhysicalChildren[1];

                // Example: input 1 has both toys, and input 2 has an actual but no nominal. The
                // nominal set is then null and the actual set holds both actuals, so no error is
                // returned and only the actual line gets built. The error appears only when
                // neither side has both toys.
                HashSet<PhysicalToy> nominalEntries = CreateListForValidInputs(input1.nominalOrComputed, input2.nominalOrComputed);
                HashSet<PhysicalToy> actualEntries = CreateListForValidInputs(input1.actual, input2.actual);

                var anyInputIsValid = nominalEntries != null || actualEntries != null;

                return (nominalEntries, actualEntries, anyInputIsValid ? null : Strings.A_geometry_needs_nominal_or_actual);
            }

            return (null, null, Strings.A_geometry_needs_nominal_or_actual);
        }

        /// <summary>Determines the direction and magnitude of the displacement vector from the center of a Toy that specifies the location of a feature of size.</summary>
        /// <param name="toy">The Toy that represents a feature of size, or contains a GeometryConstruction that represents a feature of size.</param>
        /// <param name="nominal">True if this is behavior for a nominal computation, false for actual.</param>
        private double DetermineOffsetForToyType(Toy toy, bool nominal, out NVector3 normalDirection)
        {
            // The normal stays Invalid unless a radius-bearing toy supplies one. A construction is
            // first resolved to its nominal-or-computed or its actual physical toy, and a null
            // result matches no case below, so it yields an offset of 0.
            normalDirection = NVector3.Invalid;
            Toy workingToy = toy;
            if (toy is Construction construction)
            {
                workingToy = nominal ? construction.GetNominalOrComputedNominal() : construction.GetActualPhysicalToy();
                // If this is actual
                if (!nominal && workingToy is IRadius && !((PhysicalToy)workingToy).Valid)
                {
                    // Leverage the fact that if something that implements IRadius is not valid,
                    // there's no radius to account for. So, just return 0 when the toy is not valid
                    return 0;
                }
            }
            // A point contributes its radial target offset and leaves the normal Invalid.
            if (workingToy is PointToy point)
            {
                return point.GetTargetOffsetRadial();
            }
            // A radius-bearing toy returns its radius. Its normal comes from its plane when
            // planar, and a toy that is also a ray has that value replaced by the ray normal,
            // because the ray check runs second.
            if (workingToy is IRadius radius)
            {
                if (workingToy is IPlanar planar)
                {
                    normalDirection = planar.GetPlane().GetDirection();
                }
                if (workingToy is IRay ray)
                {
                    normalDirection = ray.GetRay().normal;
                }
                return radius.Radius;
            }
            // Any other toy contributes no offset.
            return 0;
        }

        private NVector3 GetInwardShiftDirectionForComponent(DimensionComponent component, NVector3 shiftVector, NVector3 featureNormal)
        {
            featureNormal.IsValid();
            if (component != DimensionComponent.ThreeD)
            {
                // For a single-axis or planar component, the shift is rotated into the local axes
                // of the frame of reference, or of the converter's working frame when there is
                // none. It is reduced to the component's axes there and rotated back into world
                // space.
                NTransform frame = GetFrameOfReference()?.Frame ?? (GetMetrologyBuilding().Converter.WorkingFrame);
                shiftVector = frame.Inverse().MultiplyRot(shiftVector);
                switch (component)
                {
                    case DimensionComponent.X:
                        shiftVector = new NVector3(shiftVector.x, 0f, 0f);
                        break;
                    case DimensionComponent.Y:
                        shiftVector = new NVector3(0f, shiftVector.y, 0f);
                        break;
                    case DimensionComponent.Z:
                        shiftVector = new NVector3(0f, 0f, shiftVector.z);
                        break;
                    case DimensionComponent.XY:
                        shiftVector = shiftVector.ZeroZComponent();
                        break;
                    case DimensionComponent.XZ:
                        shiftVector = new NVector3(shiftVector.x, 0f, shiftVector.z);
                        break;
                    case DimensionComponent.YZ:
                        shiftVector = new NVector3(0f, shiftVector.y, shiftVector.z);
                        break;
                    default:
                        // Only the six planar and axial components reach the switch, because
                        // ThreeD skips this block, so any other enum value is rejected here.
                        throw new InvalidOperationException("When determining the normal vector based on a component, the component wasn't on of the accepted enum values");
                }

                // Example: a shift of local (0, 0, 2) reduced to component X becomes (0, 0, 0). It
                // has no direction in that component, so Invalid is returned instead of
                // normalizing a zero vector.
                if (shiftVector.Length().IsZeroWithinTolerance(1e-14))
                {
                    return NVector3.Invalid;
                }

                shiftVector = frame.MultiplyRot(shiftVector);
            }
            // When a feature normal is available, the shift is projected onto the plane
            // perpendicular to it before normalizing.
            if (featureNormal.IsValid())
            {
                shiftVector = shiftVector.ProjectToPlane(ref featureNormal);
            }

            return shiftVector.Normalize();
        }

        private static NVector3 DetermineNormal(HashSet<PhysicalToy> inputToys, NVector3 dimDirection)
        {
            // Only inputs that expose a direction, and only valid directions, are passed on
            // together with the dimension's own direction.
            var directions = inputToys.GetSpecificToys<IDirection>().Where(d => d.GetDirection().IsValid())
                .Select(d => d.GetDirection())
                .ToList();

            return DetermineNormalFromDirections(dimDirection, directions);
        }

        /// <summary>
        /// This will create a vector that can one either be x, y, or z. This vector can then be used
        /// in cross products to find a vector pointing in a new direction
        /// If the x component is the smallest, x is used. If y, y is used, if z, z is used
        /// </summary>
        /// <param name="sourceVec"><see cref="NVector3"/></param>
        /// <returns><see cref="NVector3"/></returns>
        public static NVector3 DetermineArbitraryClockVector(NVector3 sourceVec)
        {

            // Comparing absolute values picks the axis least aligned with the source, which keeps
            // a cross product with the source away from zero. Example: (0.2, -0.1, 0.9) becomes
            // (0.2, 0.1, 0.9); y is smallest, so (0, 1, 0) is returned. Ties go to x, then y, so a
            // zero vector yields (1, 0, 0).
            NVector3 vecToCheck = new NVector3(Math.Abs(sourceVec.x), Math.Abs(sourceVec.y), Math.Abs(sourceVec.z));


            if (vecToCheck.x <= vecToCheck.y && vecToCheck.x <= vecToCheck.z)
            {
                return new NVector3(1, 0, 0);
            }

            if (vecToCheck.y <= vecToCheck.x && vecToCheck.y <= vecToCheck.z)
            {
                return new NVector3(0, 1, 0);
            }

            return new NVector3(0, 0, 1);

        }
        #endregion

        #region Private Variables
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("LinearDimensionFeature");
        /// <summary>
        /// The normals stay Invalid until Compute builds the matching 3D line and derives a normal
        /// from its inputs.
        /// </summary>
        private NVector3 _nominalNormal = NVector3.Invalid;
        private NVector3 _actualNormal = NVector3.Invalid;

        /// <summary>
        /// Placements, offsets and override settings are public fields that are written and read by
        /// the serializer, unlike the normal directions below.
        /// </summary>
        public DimensionPointPlacement StartPointPlacement = DimensionPointPlacement.Inside;
        public DimensionPointPlacement EndPointPlacement = DimensionPointPlacement.Inside;
        public double StartPointActualOffset = 0;
        public double EndPointActualOffset = 0;
        public double StartPointNominalOffset = 0;
        public double EndPointNominalOffset = 0;
        public double StartPointOffsetOverride = 0;
        public double EndPointOffsetOverride = 0;
        public bool UseStartPointOffsetOverride = false;
        public bool UseEndPointOffsetOverride = false;
        /// <summary>
        /// Filled through the out parameter of DetermineOffsetForToyType during Compute and not
        /// serialized, so they are Invalid or default after loading until the next Compute.
        /// </summary>
        private NVector3 StartActualNormalDirection;
        private NVector3 EndActualNormalDirection;
        private NVector3 StartNominalNormalDirection;
        private NVector3 EndNominalNormalDirection;
        /// <summary>
        /// Two-slot arrays, with index 0 for nominal and index 1 for actual.
        /// </summary>
        private readonly double[] _minLength;
        private readonly double[] _maxLength;
        /// <summary>
        /// The 3D lines are the source for all component lines, and GetNominal and GetActual return
        /// them directly.
        /// </summary>
        private Line _nominalLine3D;
        private Line _actualLine3D;
        private Line _nominalLineX;
        private Line _actualLineX;
        private Line _nominalLineY;
        private Line _actualLineY;
        private Line _nominalLineZ;
        private Line _actualLineZ;
        private Line _nominalLineXY;
        private Line _actualLineXY;
        private Line _nominalLineXZ;
        private Line _actualLineXZ;
        private Line _nominalLineYZ;
        private Line _actualLineYZ;
        /// <summary>
        /// Set only when the thickness path built its lines in the current Compute.
        /// </summary>
        private bool didThickness = false;
        #endregion

        #region Public API for Toy Behavior

        /// <summary>
        /// Gets the length criteria id that belongs to a dimension component
        /// </summary>
        public static CriteriaId GetCriteriaId(DimensionComponent component)
        {
            // Each component maps to its own length criterion. Values outside the seven components
            // throw rather than produce a default id.
            return component switch
            {
                DimensionComponent.ThreeD => new CriteriaId(Criteria.Length),
                DimensionComponent.X => new CriteriaId(Criteria.LengthX),
                DimensionComponent.Y => new CriteriaId(Criteria.LengthY),
                DimensionComponent.Z => new CriteriaId(Criteria.LengthZ),
                DimensionComponent.XY => new CriteriaId(Criteria.LengthXY),
                DimensionComponent.XZ => new CriteriaId(Criteria.LengthXZ),
                DimensionComponent.YZ => new CriteriaId(Criteria.LengthYZ),
                _ => throw new InvalidOperationException(),
            };
        }

        /// <summary>
        /// The dimension toy for the component may be missing, and so may its lines. The
        /// null-conditional reads leave the nominal and actual lengths null in that case instead of
        /// failing.
        /// </summary>
        private ICriteriaDouble CreateCriteriaDouble(DimensionComponent dimensionComponent)
        {
            var dim = GetDimension(dimensionComponent);
            var criteria = new CriteriaLength(GetCriteriaId(dimensionComponent))
            {
                Actual = dim?.Actual?.Length,
                Nominal = dim?.Nominal?.Length
            };
            return new CriteriaDoubleThatRepresentsToy(dim, criteria);
        }

        /// <summary>
        /// Gets a list of criteria representing this linear feature
        /// </summary>
        /// <param name="frameOfRef">The frame we're linearly measuring in</param>
        /// <returns> a criteria double array with default indices of: 3d0, X1, Y2, Z3, XY4, XZ5, YZ6</returns>
        public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef)
        {
            // The list order fixes the indices the callers rely on: ThreeD 0, X 1, Y 2, Z 3, XY 4,
            // XZ 5, YZ 6.
            var listOfCriteria = new List<ICriteriaDouble>
            {
                CreateCriteriaDouble(DimensionComponent.ThreeD),
                CreateCriteriaDouble(DimensionComponent.X),
                CreateCriteriaDouble(DimensionComponent.Y),
                CreateCriteriaDouble(DimensionComponent.Z),
                CreateCriteriaDouble(DimensionComponent.XY),
                CreateCriteriaDouble(DimensionComponent.XZ),
                CreateCriteriaDouble(DimensionComponent.YZ),
            };

            // Max and min criteria are appended after the seven component entries only when a
            // maximum has been stored. Each side is null when its 3D line is missing, so a run
            // with only an actual line gives null nominal min/max.
            if (HasMinMaxCriteria)
            {
                var maxCriteria = new CriteriaLength(Criteria.MaxLength) {
                    Nominal = (_nominalLine3D != null) ? _maxLength[0] : null,
                    Actual = (_actualLine3D != null) ? _maxLength[1] : null,
                };
                var minCriteria = new CriteriaLength(Criteria.MinLength)
                {
                    Nominal = (_nominalLine3D != null) ? _minLength[0] : null,
                    Actual = (_actualLine3D != null) ? _minLength[1] : null,
                };
                listOfCriteria.Add(maxCriteria);
                listOfCriteria.Add(minCriteria);
            }

            return listOfCriteria;
        }

        /// <summary>
        /// Returns null whenever the last Compute did not build an actual line, including every
        /// early error return.
        /// </summary>
        public override Line GetActual()
        {
            return _actualLine3D;
        }

        public override Line GetNominal()
        {
            return _nominalLine3D;
        }
        #endregion
    }
}
