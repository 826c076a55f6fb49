// Part of the PrizMetrik stand-in: the common frame, projection and least-squares fit of the shapes
// (the real library's fitting engine is not available; this one uses MathNet.Numerics).
using MathNet.Numerics.LinearAlgebra;

namespace PrizMetrik.Geometry
{
    /// <summary>
    /// A shape in its own frame (origin, X axis, Z axis). Fit moves the frame and the sizes to the
    /// least-squares minimum of the points' distances from the surface.
    /// </summary>
    public abstract class GeoFeature
    {
        internal Vec O;
        internal Vec Xa = new(1, 0, 0);
        internal Vec Za = new(0, 0, 1);
        internal Vec Ya => Za.Cross(Xa);

        public GeoPoint Origin => new(O.X, O.Y, O.Z);
        public GeoUnitVector Axis => new(Za.X, Za.Y, Za.Z);
        public GeoUnitVector RefAxis => new(Xa.X, Xa.Y, Xa.Z);
        public GeoTransform Frame => new(Xa, Ya, Za, O);
        public double X => O.X;
        public double Y => O.Y;
        public double Z => O.Z;
        public double I => Za.X;
        public double J => Za.Y;
        public double K => Za.Z;

        /// <summary>Root mean square of the distances of the last fit.</summary>
        public double FitRms { get; private set; }

        /// <summary>Which of the frame moves (along X, Y, Z; about X, Y, Z) change the shape.</summary>
        internal abstract bool[] FrameFreedoms { get; }
        internal abstract double[] Sizes { get; set; }
        /// <summary>Nearest surface point and outward unit normal, both in the local frame.</summary>
        internal abstract (Vec q, Vec n) Near(Vec local);

        /// <summary>Places the shape: origin, axis and reference (X) axis.</summary>
        public void SetFrame(double x, double y, double z, double i, double j, double k, double xi, double xj, double xk)
        {
            SetFrame(new Vec(x, y, z), new Vec(i, j, k), new Vec(xi, xj, xk));
        }

        /// <summary>Moves the surface by <paramref name="distance"/> along its outward normal.</summary>
        public abstract void Offset(double distance);

        internal void SetFrame(Vec origin, Vec z, Vec x)
        {
            O = origin;
            Za = z.Unit();
            x = x - Za * x.Dot(Za);
            Xa = x.Length < 1e-12 ? Za.AnyPerpendicular() : x.Unit();
        }

        internal Vec ToLocal(Vec p) => new((p - O).Dot(Xa), (p - O).Dot(Ya), (p - O).Dot(Za));
        internal Vec DirToWorld(Vec v) => Xa * v.X + Ya * v.Y + Za * v.Z;

        /// <summary>The nearest surface point; <paramref name="normal"/> receives the outward normal there.</summary>
        public GeoPoint Project(GeoPoint point, GeoUnitVector normal)
        {
            var (q, n) = Near(ToLocal(point.V));
            if (double.IsNaN(q.X + q.Y + q.Z))
                return null;
            Vec w = O + DirToWorld(q);
            normal?.Set(DirToWorld(n));
            return new GeoPoint(w.X, w.Y, w.Z);
        }

        /// <summary>Signed distance of a point from the surface, positive outside.</summary>
        public double Deviation(GeoPoint point)
        {
            Vec l = ToLocal(point.V);
            var (q, n) = Near(l);
            return (l - q).Dot(n);
        }

        /// <summary>
        /// Least-squares fit (Levenberg-Marquardt) starting from the current shape. Locked sizes and
        /// a locked axis are kept. False when there are too few points or the fit diverges.
        /// </summary>
        public bool Fit(IList<GeoPoint> points, bool lockSizes = false, bool lockAxis = false)
        {
            bool[] frame = (bool[])FrameFreedoms.Clone();
            if (lockAxis)
                frame[3] = frame[4] = false;
            int nSizes = lockSizes ? 0 : Sizes.Length;
            int k = frame.Count(f => f) + nSizes;
            if (points.Count < Math.Max(k, 1))
                return false;
            double lambda = 1e-3;
            double[] r = Residuals(this, points);
            double sse = r.Sum(v => v * v);
            bool converged = false;
            for (int it = 0; it < 200 && !converged; it++)
            {
                var jac = Matrix<double>.Build.Dense(points.Count, k);
                for (int j = 0; j < k; j++)
                {
                    var d = new double[k];
                    d[j] = 1e-7 * (1 + Scale(points));
                    double[] rp = Residuals(Moved(frame, nSizes, d), points);
                    for (int i = 0; i < rp.Length; i++)
                        jac[i, j] = (rp[i] - r[i]) / d[j];
                }
                var jt = jac.Transpose();
                var g = jt * Vector<double>.Build.DenseOfArray(r);
                var h = jt * jac;
                bool improved = false;
                while (lambda < 1e12 && !improved)
                {
                    var a = h + Matrix<double>.Build.DenseDiagonal(k, k, i => lambda * (h[i, i] + 1e-12));
                    double[] step = a.Solve(-g).ToArray();
                    GeoFeature trial = Moved(frame, nSizes, step);
                    double[] rt = Residuals(trial, points);
                    double sseT = rt.Sum(v => v * v);
                    if (sseT < sse && !double.IsNaN(sseT))
                    {
                        improved = true;
                        Take(trial);
                        converged = sse - sseT <= 1e-14 * (sse + 1e-30);
                        (r, sse, lambda) = (rt, sseT, lambda / 10);
                    }
                    else
                        lambda *= 10;
                }
                if (!improved)
                    break;
            }
            FitRms = Math.Sqrt(sse / points.Count);
            return !double.IsNaN(FitRms);
        }

        private static double Scale(IList<GeoPoint> points) =>
            points.Max(p => Math.Max(Math.Abs(p.X), Math.Max(Math.Abs(p.Y), Math.Abs(p.Z))));

        private static double[] Residuals(GeoFeature f, IList<GeoPoint> points) => points.Select(f.Deviation).ToArray();

        private void Take(GeoFeature other)
        {
            (O, Xa, Za) = (other.O, other.Xa, other.Za);
            Sizes = other.Sizes;
        }

        /// <summary>A copy moved by the free frame steps (local axes) and then the size steps.</summary>
        private GeoFeature Moved(bool[] frame, int nSizes, double[] step)
        {
            var f = (GeoFeature)MemberwiseClone();
            var m = new double[6];
            int j = 0;
            for (int i = 0; i < 6; i++)
                if (frame[i])
                    m[i] = step[j++];
            Vec x = Xa, y = Ya, z = Za;
            f.O = O + x * m[0] + y * m[1] + z * m[2];
            Vec nz = z.Rotate(x, m[3]).Rotate(y, m[4]);
            Vec nx = x.Rotate(y, m[4]).Rotate(nz, m[5]);
            f.SetFrame(f.O, nz, nx);
            if (nSizes > 0)
            {
                double[] s = Sizes;
                for (int i = 0; i < s.Length; i++)
                    s[i] += step[j++];
                f.Sizes = s;
            }
            return f;
        }
    }
}
