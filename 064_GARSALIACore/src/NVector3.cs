/*
 * Defines a mutable double-precision 3D vector struct used both as a point and as a direction,
 * with serialization, arithmetic operators, geometric measures and helpers that map through
 * NTransform frames. A NaN-filled value marks a missing vector: IsValid detects it, Normalize
 * returns it unchanged and Equals counts it equal to itself. Component names select axes for
 * per-axis access; non-axis names read as NaN and write nothing. Because it is a struct, methods
 * such as SetComponent and Normalize return modified copies rather than changing the receiver.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// A 3D point or direction in double precision. Angles are in degrees.
    /// </summary>
    [Blur("NVector3")]
    public struct NVector3 : IBlurSerializable, IEquatable<NVector3>
    {
        /// <summary>Names of the three components.</summary>
        public enum Component
        {
            /// <summary>
            /// Lowercase and underscore names are aliases with the same numeric values, so
            /// Component.x equals Component.X. None and OutOfPlane are not axes: GetComponent gives
            /// NaN for them, SetComponent changes nothing and GetAxisVector gives Zero.
            /// </summary>
            X = 0,
            Y = 1,
            Z = 2,
            None = 3,
            OutOfPlane = 4,
            _none = None,
            _x = X,
            _y = Y,
            _z = Z,
            x = X,
            y = Y,
            z = Z
        }

        public double x;
        public double y;
        public double z;

        /// <summary>A vector marking "no value" (all components NaN).</summary>
        public static readonly NVector3 Invalid = new NVector3(double.NaN);
        public static readonly NVector3 Zero = new NVector3(0, 0, 0);
        public static readonly NVector3 XAxis = new NVector3(1, 0, 0);
        public static readonly NVector3 YAxis = new NVector3(0, 1, 0);
        public static readonly NVector3 ZAxis = new NVector3(0, 0, 1);

        /// <summary>
        /// Shared by all callers; MakeRandom locks on it because System.Random is not safe for
        /// concurrent use.
        /// </summary>
        private static readonly Random _random = new Random();

        public NVector3(double value1, double value2, double value3)
        {
            x = value1;
            y = value2;
            z = value3;
        }

        /// <summary>All three components set to <paramref name="v"/>.</summary>
        public NVector3(double v) : this(v, v, v) { }

        public NVector3(NVector3 v) : this(v.x, v.y, v.z) { }

        public NVector3(NVector3f v) : this(v.x, v.y, v.z) { }

        /// <summary>
        /// Reads x, y and z in the order Serialize writes them.
        /// </summary>
        public NVector3(BlurSerializer s) : this(s.ReadDouble(), s.ReadDouble(), s.ReadDouble()) { }

        public void Serialize(BlurSerializer s)
        {
            s.Write(x);
            s.Write(y);
            s.Write(z);
        }

        /// <summary>Reads a vector stored in the pre-schema form: three bare doubles.</summary>
        public static NVector3 ReadLegacyVector(BlurSerializer s) => new NVector3(s.ReadDouble(), s.ReadDouble(), s.ReadDouble());

        public static NVector3 MakeNew(double x, double y, double z) => new NVector3(x, y, z);

        /// <summary>Random components in [-scale, scale].</summary>
        public static NVector3 MakeRandom(double scale = 1.0)
        {
            // NextDouble lies in [0, 1), so each component lies in [-scale, scale); for example,
            // 0.75 with scale 2 gives 1.
            lock (_random)
                return new NVector3((_random.NextDouble() * 2 - 1) * scale, (_random.NextDouble() * 2 - 1) * scale, (_random.NextDouble() * 2 - 1) * scale);
        }

        public static NVector3 GetAxisVector(Component c) => Zero.SetComponent(c, 1);

        /// <summary>
        /// Any index other than 0 or 1, including negative ones, reads or writes z.
        /// </summary>
        public double this[int i]
        {
            get => i == 0 ? x : i == 1 ? y : z;
            set
            {
                if (i == 0) x = value;
                else if (i == 1) y = value;
                else z = value;
            }
        }

        public bool IsValid() => !double.IsNaN(x) && !double.IsNaN(y) && !double.IsNaN(z);

        public bool ComponentIsInfinityOrNaN() => !double.IsFinite(x) || !double.IsFinite(y) || !double.IsFinite(z);

        public double Length() => System.Math.Sqrt(x * x + y * y + z * z);

        public double LengthSquared() => x * x + y * y + z * z;

        public double[] ToArray() => new[] { x, y, z };

        public double MagnitudeXYZ() => Length();

        /// <summary>Unit vector in the same direction; the zero vector stays zero.</summary>
        public NVector3 Normalize()
        {
            double l = Length();
            // A zero or NaN vector fails l > 0 and is returned unchanged rather than divided.
            return l > 0 ? new NVector3(x / l, y / l, z / l) : this;
        }

        public NVector3 GetUnitVector() => Normalize();

        public NVector3 Negate() => new NVector3(-x, -y, -z);

        public NVector3 Reverse() => Negate();

        public double Dot(in NVector3 v) => x * v.x + y * v.y + z * v.z;

        public NVector3 Cross(in NVector3 v) => new NVector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);

        public double Distance(in NVector3 v) => System.Math.Sqrt(SquaredDistance(v));

        public double SquaredDistance(in NVector3 v)
        {
            double dx = x - v.x, dy = y - v.y, dz = z - v.z;
            return dx * dx + dy * dy + dz * dz;
        }

        public double MaxDistance(IEnumerable<NVector3> points)
        {
            // Starts at 0, so an empty sequence gives 0.
            double max = 0;
            foreach (var p in points)
                max = System.Math.Max(max, Distance(p));
            return max;
        }

        /// <summary>Angle to <paramref name="v"/> in degrees, 0..180.</summary>
        public double AngleBetween(in NVector3 v)
        {
            double l = Length() * v.Length();
            // A zero length on either side yields 0 instead of a division by zero.
            if (l == 0)
                return 0;
            // The clamp stops rounding from pushing the cosine just past ±1, where Acos would
            // return NaN.
            return System.Math.Acos(System.Math.Clamp(Dot(v) / l, -1, 1)) * 180 / System.Math.PI;
        }

        /// <summary>Angle between the lines of the two vectors in degrees, 0..90.</summary>
        public double AngleBetweenIgnoreSign(in NVector3 v)
        {
            double a = AngleBetween(v);
            // Folds obtuse angles onto their supplement, so 150 becomes 30.
            return a > 90 ? 180 - a : a;
        }

        public NVector3 ZeroZComponent() => new NVector3(x, y, 0);

        public NVector3 ScalePoint(double scale) => this * scale;

        public NVector3 MultiplyComponents(in NVector3 v) => new NVector3(x * v.x, y * v.y, z * v.z);

        /// <summary>This vector without its part along <paramref name="normal"/>.</summary>
        public NVector3 ProjectToPlane(in NVector3 normal)
        {
            var n = normal.Normalize();
            // The normal is normalized first, so its length does not matter; a zero normal leaves
            // the vector unchanged.
            return this - n * Dot(n);
        }

        public double GetComponent(Component c) => c switch { Component.X => x, Component.Y => y, Component.Z => z, _ => double.NaN };

        /// <summary>A copy with component <paramref name="c"/> set to <paramref name="value"/>.</summary>
        public NVector3 SetComponent(Component c, double value)
        {
            // Works on a copy of this struct; None or OutOfPlane return it unchanged.
            var v = this;
            if (c == Component.X) v.x = value;
            else if (c == Component.Y) v.y = value;
            else if (c == Component.Z) v.z = value;
            return v;
        }

        /// <summary>
        /// NaN compares unequal to 0, so a NaN component counts as non-zero here and in
        /// GetComponentsZeroOrOne.
        /// </summary>
        public int GetNumberOfNonZeroComponents() => (x != 0 ? 1 : 0) + (y != 0 ? 1 : 0) + (z != 0 ? 1 : 0);

        /// <summary>Each component 1 where it is non-zero, else 0.</summary>
        public NVector3 GetComponentsZeroOrOne() => new NVector3(x != 0 ? 1 : 0, y != 0 ? 1 : 0, z != 0 ? 1 : 0);

        /// <summary>
        /// The axis nearest to this direction (sign ignored) if it lies within <paramref name="toleranceDeg"/> of it, else None.
        /// </summary>
        public Component GetDominantComponent(double toleranceDeg = 90)
        {
            double ax = System.Math.Abs(x), ay = System.Math.Abs(y), az = System.Math.Abs(z);
            // Ties go to X, then Y. For example, (1, 1, 0) picks X at 45 degrees, which is kept
            // with the default tolerance but gives None with tolerance 30. The default of 90
            // always passes, since the sign-ignoring angle never exceeds 90. A zero vector gives X
            // because AngleBetween returns 0.
            var c = ax >= ay && ax >= az ? Component.X : ay >= az ? Component.Y : Component.Z;
            return AngleBetweenIgnoreSign(GetAxisVector(c)) <= toleranceDeg ? c : Component.None;
        }

        public bool IsZero() => x == 0 && y == 0 && z == 0;

        public bool IsOne() => x == 1 && y == 1 && z == 1;

        public bool IsZeroWithinTolerance(double tolerance = 1e-9) => System.Math.Abs(x) <= tolerance && System.Math.Abs(y) <= tolerance && System.Math.Abs(z) <= tolerance;

        /// <summary>
        /// The tolerance applies per component, like a box rather than a sphere: differences of
        /// 1e-9 on all three axes pass even though the distance is larger.
        /// </summary>
        public bool IsEqualWithinTolerance(in NVector3 v, double tolerance = 1e-9) => (this - v).IsZeroWithinTolerance(tolerance);

        /// <summary>Distance from this point to the axis through <paramref name="start"/> along <paramref name="direction"/>.</summary>
        public double DistanceFromAxisToPointGivenStartAndDirection(in NVector3 start, in NVector3 direction) =>
            System.Math.Sqrt(SquaredDistanceFromAxisToPointGivenStartAndDirection(start, direction));

        public double SquaredDistanceFromAxisToPointGivenStartAndDirection(in NVector3 start, in NVector3 direction)
        {
            var d = this - start;
            double along = d.Dot(direction.Normalize());
            // Applies Pythagoras to the offset from start: for point (3,4,0), start at the origin
            // and direction (1,0,0), 25 minus 3 squared gives 16, so the distance is 4. Max clamps
            // rounding below zero that would make Sqrt return NaN.
            return System.Math.Max(0, d.LengthSquared() - along * along);
        }

        /// <summary>Signed distance of this point along the axis direction, measured from <paramref name="start"/>.</summary>
        public double DistanceAlongAxisToPointGivenStartAndDirection(in NVector3 start, in NVector3 direction) => (this - start).Dot(direction.Normalize());

        /// <summary>
        /// Applies rotation and then translation; MapDirectionToWorld applies only the rotation,
        /// since directions ignore position.
        /// </summary>
        public NVector3 MapPointToWorld(NTransform frame) => frame.TransformPoint(this);

        /// <summary>
        /// Builds the frame's inverse on every call, so the frame must be invertible.
        /// </summary>
        public NVector3 MapPointFromWorld(NTransform frame) => frame.Inverse().TransformPoint(this);

        public NVector3 MapDirectionToWorld(NTransform frame) => frame.MultiplyRot(this);

        public NVector3 MapDirectionFromWorld(NTransform frame) => frame.Inverse().MultiplyRot(this);

        /// <summary>
        /// This direction expressed in <paramref name="frame"/>: its angles (degrees) from the frame's Z axis toward X and toward Y.
        /// With <paramref name="ignoreDirection"/> a direction pointing down -Z counts as its reverse.
        /// </summary>
        public (double, double) GetAngularDeviationFromZAxisInFrame(NTransform frame, bool ignoreDirection = false)
        {
            // For example, a frame-local direction (1, 0, 1) gives (45, 0). With ignoreDirection,
            // (0, 0, -1) is flipped to +Z and gives (0, 0); without it, Atan2(0, -1) gives 180 for
            // both angles.
            var d = frame.Inverse().MultiplyRot(this);
            if (ignoreDirection && d.z < 0)
                d = -d;
            return (System.Math.Atan2(d.x, d.z) * 180 / System.Math.PI, System.Math.Atan2(d.y, d.z) * 180 / System.Math.PI);
        }

        public NVector3 Convert(UnitOfLength.UnitType from, UnitOfLength.UnitType to) => this * UnitOfLength.GetConversionFactor(from, to);

        /// <summary>
        /// Narrowing to float drops precision, so large coordinates lose small detail.
        /// </summary>
        public NVector3f ToNVector3f() => new NVector3f((float)x, (float)y, (float)z);

        public static NVector3 operator +(NVector3 a, NVector3 b) => new NVector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static NVector3 operator -(NVector3 a, NVector3 b) => new NVector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static NVector3 operator -(NVector3 a) => new NVector3(-a.x, -a.y, -a.z);
        public static NVector3 operator *(NVector3 a, double s) => new NVector3(a.x * s, a.y * s, a.z * s);
        public static NVector3 operator *(double s, NVector3 a) => a * s;
        public static NVector3 operator /(NVector3 a, double s) => new NVector3(a.x / s, a.y / s, a.z / s);
        public static bool operator ==(NVector3 a, NVector3 b) => a.Equals(b);
        public static bool operator !=(NVector3 a, NVector3 b) => !a.Equals(b);

        /// <summary>
        /// double.Equals treats NaN as equal to NaN, so Invalid == Invalid is true, unlike
        /// comparing the components with ==; no tolerance is applied.
        /// </summary>
        public bool Equals(NVector3 v) => x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);

        public override bool Equals(object obj) => obj is NVector3 v && Equals(v);

        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public override string ToString() => $"{x}, {y}, {z}";
    }
}
