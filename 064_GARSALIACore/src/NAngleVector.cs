/*
 * Holds three rotation angles as public fields, serialized in the order X, Y, Z. The Component
 * enum lets callers address one angle by index: GetComponent and SetComponent map it and all its
 * aliases onto the fields. Convert rescales all three angles in place by one angle-unit factor.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Three rotation angles about X, Y and Z (degrees in building units), as read from <see cref="NTransform.GetRotation"/>.
    /// </summary>
    [Blur("NAngleVector")]
    public class NAngleVector : IBlurSerializable
    {
        /// <summary>Names of the three angles.</summary>
        public enum Component
        {
            X = 0,
            Y = 1,
            Z = 2,
            /// <summary>
            /// None (3) addresses no angle: GetComponent returns NaN for it and SetComponent
            /// changes nothing.
            /// </summary>
            None = 3,
            RX = X,
            RY = Y,
            RZ = Z,
            rX = X,
            rY = Y,
            rZ = Z,
            x = X,
            y = Y,
            z = Z
        }

        public double rX;
        public double rY;
        public double rZ;

        public NAngleVector() { }

        public NAngleVector(double rX, double rY, double rZ)
        {
            this.rX = rX;
            this.rY = rY;
            this.rZ = rZ;
        }

        public NAngleVector(NAngleVector other) : this(other.rX, other.rY, other.rZ) { }

        /// <summary>
        /// Arguments are evaluated left to right, so the three reads fill rX, rY and rZ in the
        /// order Serialize writes them.
        /// </summary>
        public NAngleVector(BlurSerializer s) : this(s.ReadDouble(), s.ReadDouble(), s.ReadDouble()) { }

        public void Serialize(BlurSerializer s)
        {
            s.Write(rX);
            s.Write(rY);
            s.Write(rZ);
        }

        public double GetComponent(Component c) => c switch { Component.X => rX, Component.Y => rY, Component.Z => rZ, _ => double.NaN };

        public void SetComponent(Component c, double value)
        {
            if (c == Component.X) rX = value;
            else if (c == Component.Y) rY = value;
            else if (c == Component.Z) rZ = value;
        }

        public double MagnitudeSquared() => rX * rX + rY * rY + rZ * rZ;

        /// <summary>
        /// Only NaN makes the vector invalid; infinite angles still count as valid.
        /// </summary>
        public bool IsValid() => !double.IsNaN(rX) && !double.IsNaN(rY) && !double.IsNaN(rZ);

        /// <summary>
        /// Each angle must differ by at most the tolerance, and a null vector is never equal.
        /// </summary>
        public bool IsEqualWithinTolerance(NAngleVector v, double tolerance = 1e-9) =>
            v != null && System.Math.Abs(rX - v.rX) <= tolerance && System.Math.Abs(rY - v.rY) <= tolerance && System.Math.Abs(rZ - v.rZ) <= tolerance;

        public NAngleVector MakeCopy() => new NAngleVector(rX, rY, rZ);

        /// <summary>Converts the angles in place between the angle units of two profiles.</summary>
        public void Convert(UnitsProfile from, UnitsProfile to)
        {
            // One factor scales all three angles; with a factor of 2, angles 10, 20, 30 become 20,
            // 40, 60.
            double f = UnitOfAngle.GetConversionFactor(from, to);
            rX *= f;
            rY *= f;
            rZ *= f;
        }

        public override string ToString() => $"{rX}, {rY}, {rZ}";
    }
}
