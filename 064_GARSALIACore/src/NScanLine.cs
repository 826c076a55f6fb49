namespace GARSALIA.Core
{
    /// <summary>
    /// Legacy scan line: points taken from one scanner pose, optional per-point values, and optional
    /// per-point probing directions for lines that have no scanner frame.
    /// </summary>
    [Blur("NScanLine", 0)]
    public class NScanLine : IBlurSerializable
    {
        public NTransform scannerFrame;
        public List<NVector3> points = new List<NVector3>();
        public List<double> values;
        public List<NPointFloat> directions;

        public NScanLine()
        {
        }

        protected NScanLine(BlurSerializer s)
        {
            scannerFrame = s.ReadBool() ? (NTransform)s.ReadObject() : null;
            points = s.ReadList<NVector3>();
            values = s.ReadBool() ? s.ReadList<double>() : null;
            directions = s.ReadBool() ? s.ReadList<NVector3>().Select(d => new NPointFloat((float)d.x, (float)d.y, (float)d.z)).ToList() : null;
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(scannerFrame != null);
            if (scannerFrame != null)
                s.Write(scannerFrame);
            s.Write(points);
            s.Write(values != null);
            if (values != null)
                s.Write(values);
            s.Write(directions != null);
            if (directions != null)
                s.Write(directions.Select(d => new NVector3(d.x, d.y, d.z)).ToList());
        }

        public NScanLine MakeClone() => new NScanLine
        {
            scannerFrame = scannerFrame?.MakeCopy(),
            points = points.ToList(),
            values = values?.ToList(),
            directions = directions?.ToList()
        };

        /// <summary>Probing direction of each point: the stored ones, else the scanner Z axis; null without either.</summary>
        public List<NPointFloat> GetDirections()
        {
            if (directions != null || scannerFrame == null)
                return directions;
            var z = scannerFrame.GetZAxis();
            return Enumerable.Repeat(new NPointFloat((float)z.x, (float)z.y, (float)z.z), points.Count).ToList();
        }

        /// <summary>
        /// Removes the points that fall in an occupied voxel of the mask (after mapping by
        /// cloudToDeletionMask), keeping values aligned. Returns how many were removed.
        /// </summary>
        public static ulong RemovePointsUsingVoxelMask(NVoxelCloud deletionMask, NTransform cloudToDeletionMask, ref List<NVector3> points, ref List<double> values)
        {
            var keep = new List<int>();
            for (int i = 0; i < points.Count; i++)
            {
                if (!deletionMask.IsOccupied(cloudToDeletionMask == null ? points[i] : cloudToDeletionMask * points[i]))
                    keep.Add(i);
            }
            ulong removed = (ulong)(points.Count - keep.Count);
            var oldPoints = points;
            var oldValues = values;
            points = keep.Select(i => oldPoints[i]).ToList();
            if (oldValues != null)
                values = keep.Where(i => i < oldValues.Count).Select(i => oldValues[i]).ToList();
            return removed;
        }
    }
}
