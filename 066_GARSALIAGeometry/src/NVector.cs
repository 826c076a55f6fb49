/*
 * Holds three doubles that are written and read back in x, y, z order. The implicit conversions
 * let it be used wherever an NVector3 is expected, and let an NVector3 be turned back into it.
 */
using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Older three-component vector, still read from old files; converts to and from <see cref="NVector3"/>.
    /// </summary>
    [Blur("NVector")]
    public struct NVector : IBlurSerializable
    {
        public double x;
        public double y;
        public double z;

        public NVector(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Arguments are evaluated left to right, so the three reads fill x, y and z in the same
        /// order that Serialize writes them.
        /// </summary>
        public NVector(BlurSerializer s) : this(s.ReadDouble(), s.ReadDouble(), s.ReadDouble())
        {
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(x);
            s.Write(y);
            s.Write(z);
        }

        public static implicit operator NVector3(NVector v) => new NVector3(v.x, v.y, v.z);

        public static implicit operator NVector(NVector3 v) => new NVector(v.x, v.y, v.z);

        public override string ToString() => $"{x}, {y}, {z}";
    }
}
