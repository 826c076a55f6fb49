namespace GARSALIA.Core
{
    /// <summary>An axis-aligned 3D box given by its min and max corners.</summary>
    public class BoundingBox
    {
        public NVector3 min;
        public NVector3 max;

        /// <summary>An empty box (see <see cref="SetMinHighAndMaxLow"/>).</summary>
        public BoundingBox()
        {
            SetMinHighAndMaxLow();
        }

        public BoundingBox(in NVector3 min, in NVector3 max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>The cube of half-size <paramref name="halfSize"/> around <paramref name="center"/>.</summary>
        public BoundingBox(in NVector3 center, double halfSize) : this(center - new NVector3(halfSize), center + new NVector3(halfSize)) { }

        public BoundingBox(BoundingBox other) : this(other.min, other.max) { }

        /// <summary>The box around all points of all sets; false when there is no point.</summary>
        public static bool CanCreate(IEnumerable<IEnumerable<NVector3>> pointSets, out BoundingBox box)
        {
            box = new BoundingBox();
            bool any = false;
            foreach (var p in pointSets?.Where(s => s != null).SelectMany(s => s) ?? Enumerable.Empty<NVector3>())
            {
                box.ExpandToIncludePoint(p);
                any = true;
            }
            if (!any)
                box = null;
            return any;
        }

        /// <summary>Makes the box empty: min at +infinity, max at -infinity, so the first point added sets both.</summary>
        public void SetMinHighAndMaxLow()
        {
            min = new NVector3(double.PositiveInfinity);
            max = new NVector3(double.NegativeInfinity);
        }

        public void ExpandToIncludePoint(in NVector3 p)
        {
            min = new NVector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
            max = new NVector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
        }

        public void ExpandToIncludeBoundingBox(BoundingBox b)
        {
            ExpandToIncludePoint(b.min);
            ExpandToIncludePoint(b.max);
        }

        /// <summary>Moves every face outward by the matching component of <paramref name="amount"/>.</summary>
        public void Grow(in NVector3 amount)
        {
            min -= amount;
            max += amount;
        }

        public bool IsPointInBox(in NVector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        public NVector3 GetCenter() => (min + max) / 2;

        public double GetLargestDimension() => System.Math.Max(max.x - min.x, System.Math.Max(max.y - min.y, max.z - min.z));

        /// <summary>Replaces the box by the axis-aligned box around its eight corners mapped by <paramref name="t"/>.</summary>
        public void Map(NTransform t)
        {
            var a = min;
            var b = max;
            SetMinHighAndMaxLow();
            for (int i = 0; i < 8; i++)
                ExpandToIncludePoint(t * new NVector3((i & 1) == 0 ? a.x : b.x, (i & 2) == 0 ? a.y : b.y, (i & 4) == 0 ? a.z : b.z));
        }

        public override string ToString() => $"[{min}] - [{max}]";
    }
}
