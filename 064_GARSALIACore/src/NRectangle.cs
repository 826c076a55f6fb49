namespace GARSALIA.Core
{
    /// <summary>An axis-aligned 2D rectangle given by its top-left corner and its size.</summary>
    public class NRectangle
    {
        public NRectangle()
        {
            TopLeft = new NVector2D();
            Size = new NFreeVector2D();
        }

        public NRectangle(NVector2D topLeft, NFreeVector2D size)
        {
            TopLeft = topLeft;
            Size = size;
        }

        public NVector2D TopLeft { get; set; }

        public NFreeVector2D Size { get; set; }

        public NVector2D BottomRight => new NVector2D(TopLeft.x + Size.x, TopLeft.y + Size.y);

        public double LargestDimension => System.Math.Max(System.Math.Abs(Size.x), System.Math.Abs(Size.y));

        /// <summary>Sets the rectangle from two opposite corners.</summary>
        public void SetCorners(NVector2D a, NVector2D b)
        {
            TopLeft = new NVector2D(System.Math.Min(a.x, b.x), System.Math.Min(a.y, b.y));
            Size = new NFreeVector2D(System.Math.Abs(b.x - a.x), System.Math.Abs(b.y - a.y));
        }

        /// <summary>
        /// The candidate point on the boundary nearest to <paramref name="p"/>: the edge midpoints and/or the corners,
        /// as chosen; null when neither is chosen.
        /// </summary>
        public NVector2D FindClosestVertex(NVector2D p, bool useEdgeMidpoints, bool useCorners)
        {
            double l = TopLeft.x, t = TopLeft.y, r = l + Size.x, b = t + Size.y, mx = (l + r) / 2, my = (t + b) / 2;
            var candidates = new List<NVector2D>();
            if (useEdgeMidpoints)
                candidates.AddRange(new[] { new NVector2D(mx, t), new NVector2D(r, my), new NVector2D(mx, b), new NVector2D(l, my) });
            if (useCorners)
                candidates.AddRange(new[] { new NVector2D(l, t), new NVector2D(r, t), new NVector2D(r, b), new NVector2D(l, b) });
            return candidates.OrderBy(c => c.Distance(p)).FirstOrDefault();
        }
    }
}
