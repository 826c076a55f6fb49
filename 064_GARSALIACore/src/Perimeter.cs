namespace GARSALIA.Core
{
    /// <summary>
    /// A polyline of points, optionally closed back to its first point, that bounds a scan area.
    /// </summary>
    [Blur("Perimeter", 0)]
    public class Perimeter : IBlurSerializable
    {
        private List<NVector3> _points = new List<NVector3>();

        public Perimeter(bool isClosed)
        {
            IsClosed = isClosed;
        }

        protected Perimeter(BlurSerializer s)
        {
            IsClosed = s.ReadBool();
            _points = s.ReadList<NVector3>();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(IsClosed);
            s.Write(_points);
        }

        public bool IsClosed { get; set; }

        public IReadOnlyList<NVector3> Points => _points;

        /// <summary>
        /// Plane through the points (Newell normal through their centroid) as coefficients
        /// (normal, w) with normal·p + w = 0; invalid for fewer than three points.
        /// </summary>
        public NVector4 OnPlane
        {
            get
            {
                if (_points.Count < 3)
                    return new NVector4(NVector3.Invalid, NVector3.Invalid);
                NVector3 normal = NVector3.Zero, centroid = NVector3.Zero;
                for (int i = 0; i < _points.Count; i++)
                {
                    NVector3 a = _points[i], b = _points[(i + 1) % _points.Count];
                    normal += new NVector3((a.y - b.y) * (a.z + b.z), (a.z - b.z) * (a.x + b.x), (a.x - b.x) * (a.y + b.y));
                    centroid += a;
                }
                return new NVector4(normal.Normalize(), centroid / _points.Count);
            }
        }

        public void SetPoints(IEnumerable<NVector3> points)
        {
            _points = points.ToList();
        }

        public void AddPoint(NVector3 point)
        {
            _points.Add(point);
        }

        public void RemovePointAtIndex(int index)
        {
            _points.RemoveAt(index);
        }

        /// <summary>The points, with the first repeated at the end when the perimeter is closed.</summary>
        public List<NVector3> GetPointsClosingIfNecessary()
        {
            var result = _points.ToList();
            if (IsClosed && result.Count > 2 && result[0] != result[^1])
                result.Add(result[0]);
            return result;
        }
    }
}
