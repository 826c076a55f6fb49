/*
 * A plain mutable 2D point with public fields, property accessors and Euclidean distance.
 */
namespace GARSALIA.Core
{
    /// <summary>A 2D point (screen / view coordinates).</summary>
    public class NVector2D
    {
        public double x;
        public double y;

        public NVector2D() { }

        public NVector2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// These properties read and write the same fields as x and y.
        /// </summary>
        public double X { get => x; set => x = value; }
        public double Y { get => y; set => y = value; }

        /// <summary>
        /// Euclidean distance; for example, (0,0) to (3,4) gives 5.
        /// </summary>
        public double Distance(NVector2D p) => System.Math.Sqrt((x - p.x) * (x - p.x) + (y - p.y) * (y - p.y));

        public override string ToString() => $"{x}, {y}";
    }
}
