namespace GARSALIA.Core
{
    /// <summary>A 3D point in single precision, used as an accumulator.</summary>
    public struct NPointFloat
    {
        public float x;
        public float y;
        public float z;

        public static readonly NPointFloat None = new NPointFloat(0, 0, 0);

        public NPointFloat(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>Adds <paramref name="p"/> to this point.</summary>
        public void Add(NPointFloat p)
        {
            x += p.x;
            y += p.y;
            z += p.z;
        }

        public override string ToString() => $"{x}, {y}, {z}";
    }
}
