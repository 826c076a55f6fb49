// Stand-in for PrizMetrik.Geometry.GeoEllipse (PrizMetrik geometry library): projection and fit.
namespace PrizMetrik.Geometry
{
    /// <summary>An ellipse around the origin in the plane square to the axis; the major axis runs along the reference axis.</summary>
    public class GeoEllipse : GeoFeature
    {
        /// <summary>Full length of the major axis.</summary>
        public double MajorAxis { get; set; }
        /// <summary>Full length of the minor axis.</summary>
        public double MinorAxis { get; set; }
        public double Length => MajorAxis;
        public double Width => MinorAxis;
        /// <summary>Direction of the major axis.</summary>
        public double LongitudeI => Xa.X;
        public double LongitudeJ => Xa.Y;
        public double LongitudeK => Xa.Z;

        public void XYZIJK(double x, double y, double z, double i, double j, double k,
            double majorI, double majorJ, double majorK, double majorAxis, double minorAxis)
        {
            SetFrame(new Vec(x, y, z), new Vec(i, j, k), new Vec(majorI, majorJ, majorK));
            (MajorAxis, MinorAxis) = (majorAxis, minorAxis);
        }

        public override void Offset(double distance)
        {
            MajorAxis += 2 * distance;
            MinorAxis += 2 * distance;
        }

        internal override bool[] FrameFreedoms => [true, true, false, false, false, true];
        internal override double[] Sizes { get => [MajorAxis, MinorAxis]; set => (MajorAxis, MinorAxis) = (value[0], value[1]); }

        internal override (Vec q, Vec n) Near(Vec l)
        {
            double a = MajorAxis / 2, b = MinorAxis / 2, t = Math.Atan2(a * l.Y, b * l.X);
            // Newton steps on the foot-point condition (p - e(t)) . e'(t) = 0.
            for (int i = 0; i < 20; i++)
            {
                double c = Math.Cos(t), s = Math.Sin(t);
                double f = (a * a - b * b) * s * c - l.X * a * s + l.Y * b * c;
                double df = (a * a - b * b) * (c * c - s * s) - l.X * a * c - l.Y * b * s;
                if (df == 0)
                    break;
                t -= f / df;
            }
            return (new Vec(a * Math.Cos(t), b * Math.Sin(t), 0), new Vec(b * Math.Cos(t), a * Math.Sin(t), 0).Unit());
        }
    }
}
