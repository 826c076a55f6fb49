using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// A point (the frame origin), with an optional direction (frame Z).
    /// </summary>
    [Blur("PointGeometry")]
    public class PointGeometry : GeometryBase, IPointReducible, ISimulateMeasurements
    {
        public PointGeometry()
        {
        }

        public PointGeometry(NVector3 point)
        {
            Frame.SetTranslation(point);
        }

        public PointGeometry(NVector3 point, NVector3 normal)
        {
            if (normal.IsValid() && normal.Length() > 0)
                Frame.SetOriginAndZAxis(point, normal.Normalize());
            else
                Frame.SetTranslation(point);
        }

        protected PointGeometry(BlurSerializer s) : base(s)
        {
        }

        public override OffsetHandling OffsetCompensationMethod => OffsetHandling.NotApplicable;

        public NVector3 GetReduciblePoint() => GetOrigin();

        public override void ScaleLength(double s)
        {
        }

        public override void ScaleAngle(double s)
        {
        }

        /// <summary>
        /// One simulated probe point at the point, with random noise along its direction, and its probing direction.
        /// </summary>
        public (List<NVector3>, List<NVector3>) SimulateMeasurements(double spacing, double noiseMagnitude = 0, double planarOffset = 0, double radialOffset = 0)
        {
            return SimulateAt(new[] { GetOrigin() }, noiseMagnitude, GetSimulationOffset(planarOffset, radialOffset));
        }

        /// <summary>Every point projects onto the point itself, with the direction from it to the point as normal.</summary>
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst = null)
        {
            NVector3 d = measuredPt - GetOrigin();
            return MakeResult(GetOrigin(), d.Length() > 0 ? d.Normalize() : GetAxis());
        }
    }
}
