using GARSALIA.Core;

namespace GARSALIA.GDT {
    /// <summary>
    /// Represents a measurement in a GD&amp;T context with support for unit conversion and text output.
    /// </summary>
    public partial class GDTMeasurement {
        /// <summary>
        /// Gets or sets the radius value.
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Gets or sets the located 3D coordinates of the point.
        /// </summary>
        public NVector3 Point { get; set; } = NVector3.Invalid;

        /// <summary>
        /// Gets or sets the compensated 3D coordinates of the point.
        /// </summary>
        public NVector3 CompensatedPoint { get; set; } = NVector3.Invalid;

        /// <summary>
        /// Gets or sets the probing direction vector.
        /// </summary>
        public NVector3 ProbingDirection { get; set; } = NVector3.Invalid;

        /// <summary>
        /// Gets or sets the projected 3D coordinates of the point.
        /// </summary>
        public NVector3 ProjectedPoint { get; set; } = NVector3.Invalid;

        /// <summary>
        /// Gets or sets the projected normal vector.
        /// </summary>
        public NVector3 ProjectedNormal { get; set; } = NVector3.Invalid;

        /// <summary>
        /// Default constructor for <see cref="GDTMeasurement"/>.
        /// </summary>
        public GDTMeasurement() {
        }

        /// <summary>
        /// Constructor with point, probing direction, and radius.
        /// </summary>
        public GDTMeasurement(NVector3 point, NVector3 probingDirection, double radius)
            : this(point, probingDirection, radius, NVector3.Invalid, NVector3.Invalid) {
        }

        /// <summary>
        /// Constructor with point, probing direction, radius, and projections.
        /// </summary>
        public GDTMeasurement(NVector3 point, NVector3 probingDirection, double radius, NVector3 projectedPoint, NVector3 projectedNormal) {
            // ProbingDirection is assigned but CompensatedPoint is not, so it stays Invalid until
            // set separately.
            Point = point;
            ProbingDirection = probingDirection;
            Radius = radius;
            ProjectedPoint = projectedPoint;
            ProjectedNormal = projectedNormal;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public GDTMeasurement(GDTMeasurement source) {
            // With a null source every vector becomes Invalid and Radius becomes 0, the same state
            // as the default constructor.
            Set(source);
        }

        /// <summary>
        /// Copies values from another <see cref="GDTMeasurement"/> instance.
        /// </summary>
        public void Set(GDTMeasurement source) {
            // A null source resets the instance instead of throwing, so Set(null) clears a
            // measurement in place.
            if (source != null) {
                Point = source.Point;
                CompensatedPoint = source.CompensatedPoint;
                ProbingDirection = source.ProbingDirection;
                Radius = source.Radius;
                ProjectedPoint = source.ProjectedPoint;
                ProjectedNormal = source.ProjectedNormal;
            } else {
                Point = NVector3.Invalid;
                CompensatedPoint = NVector3.Invalid;
                ProbingDirection = NVector3.Invalid;
                Radius = 0;
                ProjectedPoint = NVector3.Invalid;
                ProjectedNormal = NVector3.Invalid;
            }
        }

        /// <summary>
        /// String representation of the measurement.
        /// </summary>
        public override string ToString() {
            // Invalid vectors print as empty text rather than their coordinates, so a reader can
            // tell an unset vector from one at the origin.
            string format = GDTBase.DoubleFormatString;
            string locatedPoint = "";
            if (Point.IsValid()) {
                locatedPoint = $"{Point.x.ToString(format)},{Point.y.ToString(format)},{Point.z.ToString(format)}";
            }

            string compensatedPoint = "";
            if (CompensatedPoint.IsValid()) {
                compensatedPoint = $"{CompensatedPoint.x.ToString(format)},{CompensatedPoint.y.ToString(format)},{CompensatedPoint.z.ToString(format)}";
            }

            string projectionDir = "";
            if (ProbingDirection.IsValid()) {
                projectionDir = $"{ProbingDirection.x.ToString(format)},{ProbingDirection.y.ToString(format)},{ProbingDirection.z.ToString(format)}";
            }

            string projectedPoint = "";
            if (ProjectedPoint.IsValid()) {
                projectedPoint = $"{ProjectedPoint.x.ToString(format)},{ProjectedPoint.y.ToString(format)},{ProjectedPoint.z.ToString(format)}";
            }

            string projectedNormal = "";
            if (ProjectedNormal.IsValid()) {
                projectedNormal = $"{ProjectedNormal.x.ToString(format)},{ProjectedNormal.y.ToString(format)},{ProjectedNormal.z.ToString(format)}";
            }

            // The labels are fixed, so the order and names of fields in this text stay the same
            // whether or not any vector is valid.
            return $"Point: {locatedPoint}, CompensatedPoint: {compensatedPoint}, ProbingDir: {projectionDir}, Radius: {Radius.ToString(format)}" +
                   $", ProjectedPoint: {projectedPoint}, ProjectedNormal: {projectedNormal}";
        }

        /// <summary>
        /// Converts the measurement between different unit profiles.
        /// </summary>
        public GDTMeasurement Convert(UnitsProfile from, UnitsProfile to) {
            // The copy is taken before the unit check so the caller always gets a new instance,
            // even when no conversion is needed.
            GDTMeasurement np = CloningExtensions.MakeCopy(this);
            if (from == to) {
                return np;
            }

            // Length and angle factors are taken separately because Scale applies the length
            // factor to positions and radius and the angle factor elsewhere; for example
            // millimetres to inches gives a length factor of 1/25.4.
            double len = UnitOfLength.GetConversionFactor(from.LengthUnits, to.LengthUnits);
            double ang = UnitOfAngle.GetConversionFactor(from.AngleUnits, to.AngleUnits);
            np.Scale(len, ang);
            return np;
        }

        /// <summary>
        /// Dumps the measurement data.
        /// </summary>
        public void Dump(string indent, LogMethod logger) {
            string format = GDTBase.DoubleFormatString;
            string locatedPoint = "";
            if (Point.IsValid()) {
                locatedPoint = $"{Point.x.ToString(format)},{Point.y.ToString(format)},{Point.z.ToString(format)}";
            }

            string compensatedPoint = "";
            if (CompensatedPoint.IsValid()) {
                compensatedPoint = $"{CompensatedPoint.x.ToString(format)},{CompensatedPoint.y.ToString(format)},{CompensatedPoint.z.ToString(format)}";
            }

            string projectionDir = "";
            if (ProbingDirection.IsValid()) {
                projectionDir = $"{ProbingDirection.x.ToString(format)},{ProbingDirection.y.ToString(format)},{ProbingDirection.z.ToString(format)}";
            }

            string projectedPoint = "";
            if (ProjectedPoint.IsValid()) {
                projectedPoint = $"{ProjectedPoint.x.ToString(format)},{ProjectedPoint.y.ToString(format)},{ProjectedPoint.z.ToString(format)}";
            }

            string projectedNormal = "";
            if (ProjectedNormal.IsValid()) {
                projectedNormal = $"{ProjectedNormal.x.ToString(format)},{ProjectedNormal.y.ToString(format)},{ProjectedNormal.z.ToString(format)}";
            }

            // The log line is positional and unlabeled: located point, then compensated point and
            // probing direction, radius, projected point, projected normal.
            logger(indent + "(" + locatedPoint + "), ((" + compensatedPoint + "), (" + projectionDir + ")" +
                   ", " + Radius.ToString(format) + ", (" + projectedPoint + "), (" + projectedNormal + ")");
        }
    }
}
