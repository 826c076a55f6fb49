using GARSALIA.Core;

namespace GARSALIA.Fitting.PointsGeneration
{
    /// <summary>
    /// Answers questions about points against a closed polygon given in the XY plane (Z is ignored).
    /// </summary>
    public class PointAnalyzer
    {
        private readonly List<NVector3> _polygon;

        public PointAnalyzer(IEnumerable<NVector3> polygon)
        {
            _polygon = polygon?.ToList() ?? new List<NVector3>();
        }

        /// <summary>Even-odd test of the point's XY position against the polygon.</summary>
        public bool IsPointInPolygon(NVector3 point)
        {
            bool inside = false;
            for (int i = 0, j = _polygon.Count - 1; i < _polygon.Count; j = i++)
            {
                NVector3 a = _polygon[i], b = _polygon[j];
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }
}
