/*
 * Holds a caliper-style linear dimension: two optional end points, a pad radius at each end that
 * defaults to 0.1, and two pending points. Serialization writes these after the base class data.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    [Blur("CaliperToy")]
    public class CaliperToy : LinearDimensionToy
    {
        public double FirstPadRadius { get; set; } = 0.1;
        public double SecondPadRadius { get; set; } = 0.1;

        public CaliperToy()
        {
        }

        /// <summary>
        /// Reads the fields in exactly the order Serialize writes them, after the base data;
        /// changing the order on either side breaks loading of saved files.
        /// </summary>
        protected CaliperToy(BlurSerializer s) : base(s)
        {
            StartPoint = (PointGeometry)s.ReadObject();
            EndPoint = (PointGeometry)s.ReadObject();
            FirstPadRadius = s.ReadDouble();
            SecondPadRadius = s.ReadDouble();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(StartPoint);
            s.Write(EndPoint);
            s.Write(FirstPadRadius);
            s.Write(SecondPadRadius);
        }

        public PointGeometry? StartPoint { get; set; } = null;
        public PointGeometry? EndPoint { get; set; } = null;
        /// <summary>
        /// The pending points are not written by Serialize, so they come back null after a save and
        /// reload.
        /// </summary>
        public PointGeometry? PendingStartPoint { get; set; } = null;
        public PointGeometry? PendingEndPoint { get; set; } = null;
    }
}
