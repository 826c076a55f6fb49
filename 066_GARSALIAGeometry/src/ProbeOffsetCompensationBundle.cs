/*
 * Pairs a compensation input with its result. The input is written field by field, and the result
 * is written as a single object. The reading constructor rebuilds the input in the same order
 * Serialize writes it: probe centre, offset, projected point, normal and edge flag, then the
 * result.
 */
using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// A probe compensation input together with its result (kept so older files still load).
    /// </summary>
    [Blur("ProbeOffsetCompensationBundle")]
    public class ProbeOffsetCompensationBundle : IBlurSerializable
    {
        public ProbeOffsetCompensationBundle()
        {
        }

        public ProbeOffsetCompensationBundle(ProbeOffsetCompensationInput input, ProbeOffsetCompensationResult result)
        {
            ProbeCompInput = input;
            ProbeCompResult = result;
        }

        protected ProbeOffsetCompensationBundle(BlurSerializer s)
        {
            // Initializer members and the PointAndNormal arguments are evaluated in source order,
            // so the point is read before the normal, as Serialize needs.
            ProbeCompInput = new ProbeOffsetCompensationInput
            {
                probeCenter = s.Read<NVector3>(),
                probeOffset = s.ReadDouble(),
                projectionResults = new PointAndNormal(s.Read<NVector3>(), s.Read<NVector3>()) { edgeProjection = s.ReadBool() }
            };
            ProbeCompResult = (ProbeOffsetCompensationResult)s.ReadObject();
        }

        /// <summary>
        /// ProbeCompInput and its projectionResults must be set, since both are dereferenced
        /// without a check.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(ProbeCompInput.probeCenter);
            s.Write(ProbeCompInput.probeOffset);
            s.Write(ProbeCompInput.projectionResults.point);
            s.Write(ProbeCompInput.projectionResults.normal);
            s.Write(ProbeCompInput.projectionResults.edgeProjection);
            s.Write(ProbeCompResult);
        }

        public ProbeOffsetCompensationInput ProbeCompInput { get; set; }

        public ProbeOffsetCompensationResult ProbeCompResult { get; set; }
    }
}
