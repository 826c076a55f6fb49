// Stand-in for a PrizMetrik.Geometry plane (PrizMetrik geometry library): projection and fit.
namespace PrizMetrik.Geometry
{
    /// <summary>A plane through the origin, square to the axis.</summary>
    public class GeoPlane : GeoFeature
    {
        public void XYZIJK(double x, double y, double z, double i, double j, double k)
        {
            SetFrame(new Vec(x, y, z), new Vec(i, j, k), Xa);
        }

        public override void Offset(double distance) => O = O + Za * distance;

        internal override bool[] FrameFreedoms => [false, false, true, true, true, false];
        internal override double[] Sizes { get => []; set { } }
        internal override (Vec q, Vec n) Near(Vec l) => (new Vec(l.X, l.Y, 0), new Vec(0, 0, 1));

        /// <summary>
        /// Least-squares plane: through the centroid, square to the direction of least spread. The
        /// normal keeps the side of the current axis.
        /// </summary>
        public bool FitPlane(IList<GeoPoint> points)
        {
            if (points.Count < 3)
                return false;
            Vec c = points.Aggregate(new Vec(), (a, p) => a + p.V) * (1.0 / points.Count);
            var m = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(points.Count, 3, (i, j) =>
                j == 0 ? points[i].X - c.X : j == 1 ? points[i].Y - c.Y : points[i].Z - c.Z);
            var vt = m.Svd(true).VT;
            var n = new Vec(vt[2, 0], vt[2, 1], vt[2, 2]);
            if (n.Dot(Za) < 0)
                n = n * -1;
            // The reference axis runs along the widest spread of the points.
            SetFrame(c, n, new Vec(vt[0, 0], vt[0, 1], vt[0, 2]));
            return Fit(points);
        }
    }
}
