/*
 * Stores scan perimeters together with a world-to-instrument transform and turns them into one
 * point list per perimeter. The points come out in instrument form, and WorldToInst is serialized
 * before Perimeters.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments
{
    [Blur("ScanPerimeters", 0)]
    public partial class ScanPerimeters : IBlurSerializable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ScanPerimeters");
        
        public List<Perimeter>  Perimeters { get; set; } = new List<Perimeter>();
        public NTransform WorldToInst  { get; set; } 

        public void Serialize(BlurSerializer s)
        {
            s.Write(WorldToInst);
            s.WriteObjects(Perimeters);
        }

        protected ScanPerimeters(BlurSerializer s)
        {
            WorldToInst = (NTransform)s.ReadObject();
            Perimeters  = s.ReadObjectList<Perimeter>();
        }

        public ScanPerimeters()
        {
        }

        public List<List<NVector3>> GetInstScanPoints()
        {
            // Each perimeter becomes one list. Its points are closed when
            // GetPointsClosingIfNecessary decides to close them, then each point is mapped by
            // SetInstScanPointFromSelectedScanPoint. Two perimeters give two lists, in Perimeters
            // order.
            return Perimeters.Select((p) => p.GetPointsClosingIfNecessary()).ToList().Select(GetInstrumentPoints).ToList();
        }

        private List<NVector3> GetInstrumentPoints(List<NVector3> points)
        {
            return points.Select(SetInstScanPointFromSelectedScanPoint).ToList();
        }
    }
}
