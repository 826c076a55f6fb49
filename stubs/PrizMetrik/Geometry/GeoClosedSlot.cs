// Stand-in for PrizMetrik.Geometry.GeoClosedSlot (PrizMetrik geometry library): projection and fit.
namespace PrizMetrik.Geometry
{
    /// <summary>A closed slot around the origin in the plane square to the axis, its length along the reference axis.</summary>
    public class GeoClosedSlot : GeoFeature
    {
        public enum GdtClosedSlotType
        {
            OBROUND,
            RECTANGULAR
        }

        public GdtClosedSlotType SlotType { get; set; }
        /// <summary>Overall length.</summary>
        public double Length { get; set; }
        public double Width { get; set; }

        public void XYZIJK(GdtClosedSlotType slotType, double x, double y, double z, double i, double j, double k,
            double lengthI, double lengthJ, double lengthK, double length, double width)
        {
            SetFrame(new Vec(x, y, z), new Vec(i, j, k), new Vec(lengthI, lengthJ, lengthK));
            (SlotType, Length, Width) = (slotType, length, width);
        }

        public override void Offset(double distance)
        {
            Length += 2 * distance;
            Width += 2 * distance;
        }

        internal override bool[] FrameFreedoms => [true, true, false, false, false, true];
        internal override double[] Sizes { get => [Length, Width]; set => (Length, Width) = (value[0], value[1]); }

        internal override (Vec q, Vec n) Near(Vec l)
        {
            double h = Width / 2, a = SlotType == GdtClosedSlotType.OBROUND ? Math.Max(0, Length / 2 - h) : Length / 2;
            if (SlotType == GdtClosedSlotType.OBROUND)
            {
                var c = new Vec(Math.Clamp(l.X, -a, a), 0, 0);
                Vec n = new Vec(l.X - c.X, l.Y, 0);
                n = n.Length > 0 ? n.Unit() : new Vec(0, 1, 0);
                return (c + n * h, n);
            }
            bool inside = Math.Abs(l.X) <= a && Math.Abs(l.Y) <= h;
            if (!inside)
            {
                var p = new Vec(Math.Clamp(l.X, -a, a), Math.Clamp(l.Y, -h, h), 0);
                return (p, new Vec(l.X - p.X, l.Y - p.Y, 0).Unit());
            }
            if (a - Math.Abs(l.X) < h - Math.Abs(l.Y))
                return (new Vec(Math.CopySign(a, l.X), l.Y, 0), new Vec(Math.CopySign(1, l.X), 0, 0));
            return (new Vec(l.X, Math.CopySign(h, l.Y), 0), new Vec(0, Math.CopySign(1, l.Y), 0));
        }
    }
}
