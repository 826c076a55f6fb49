namespace GARSALIA.Core
{
    /// <summary>
    /// A 3D point or direction in single precision (clouds, normals). Angles are in degrees.
    /// </summary>
    public class NVector3f
    {
        public float x;
        public float y;
        public float z;

        /// <summary>A vector marking "no value" (all components NaN).</summary>
        public static readonly NVector3f Invalid = new NVector3f(float.NaN, float.NaN, float.NaN);

        public NVector3f() { }

        public NVector3f(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public bool IsValid() => !float.IsNaN(x) && !float.IsNaN(y) && !float.IsNaN(z);

        public NVector3 ToNVector3() => new NVector3(x, y, z);

        public double Length() => ToNVector3().Length();

        public NVector3f Reverse() => new NVector3f(-x, -y, -z);

        public NVector3f Normalize() => ToNVector3().Normalize().ToNVector3f();

        public NVector3f MapDirectionToWorld(NTransform frame) => frame.MultiplyRot(this);

        /// <summary>Angle to <paramref name="v"/> in degrees, 0..180.</summary>
        public double AngleBetween(NVector3f v) => ToNVector3().AngleBetween(v.ToNVector3());

        public override string ToString() => $"{x}, {y}, {z}";
    }
}
