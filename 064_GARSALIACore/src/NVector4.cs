namespace GARSALIA.Core
{
    /// <summary>Four doubles; mostly plane coefficients (x, y, z) = unit normal, w = -normal . origin.</summary>
    public class NVector4
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public NVector4() { }

        public NVector4(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>The plane through <paramref name="origin"/> with normal <paramref name="normal"/>.</summary>
        public NVector4(NVector3 normal, NVector3 origin) : this(normal.x, normal.y, normal.z, -normal.Dot(origin)) { }

        /// <summary>The plane with normal <paramref name="normal"/> and offset <paramref name="w"/>.</summary>
        public NVector4(NVector3 normal, double w) : this(normal.x, normal.y, normal.z, w) { }

        /// <summary>The (x, y, z) part.</summary>
        public NVector3 GetVec3Component => new NVector3(x, y, z);

        public override string ToString() => $"{x}, {y}, {z}, {w}";
    }
}
