/*
 * Obsolete record of one probe projection result, kept so older saved data can still be read. The
 * base behavior's deserializer reads a list of these and discards it. Serializing one throws, so
 * these are never written. The reader takes the probe center, offset, projected point, normal,
 * signed distance and edge flag in that order, using the legacy vector format below schema 1.
 * Another constructor copies the same fields from a probe compensation bundle.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System;
using System.Runtime.InteropServices;

namespace GARSALIA.Data.Metrology
{
    [Blur("ProjectionDataByteable", 1)]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Obsolete]
    public class ProjectionDataByteable : IBlurSerializable
    {
        public void Serialize(BlurSerializer s) => throw new InvalidOperationException();
        public NVector3 probeCenter;
        public double probeOffset;
        public NVector3 projectedPoint;
        /// <summary>
        /// Defaults to +Z for instances built with no data; both other constructors overwrite it.
        /// </summary>
        public NVector3 projectedNormal = new NVector3(0f, 0f, 1f);
        public double signedDistance;
        public bool edgeProjection;

        protected ProjectionDataByteable(BlurSerializer s)
        {
            // Schema 0 data stores the three vectors in the legacy format; schema 1 and later read
            // them directly.
            int version = s.GetSavedSchema<ProjectionDataByteable>(this);
            this.probeCenter = version < 1 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();
            this.probeOffset = s.ReadDouble();
            if (version < 1)
            {
                this.projectedPoint = NVector3.ReadLegacyVector(s);
                this.projectedNormal = NVector3.ReadLegacyVector(s);
            }
            else
            {
                this.projectedPoint = s.Read<NVector3>();
                this.projectedNormal = s.Read<NVector3>();
            }
            this.signedDistance = s.ReadDouble();
            this.edgeProjection = s.ReadBool();
        }

        public ProjectionDataByteable() { }

        public ProjectionDataByteable(ProbeOffsetCompensationBundle bundle)
        {
            this.probeCenter = bundle.ProbeCompInput.probeCenter;
            this.probeOffset = bundle.ProbeCompInput.probeOffset;
            this.projectedPoint = bundle.ProbeCompInput.projectionResults.point;
            this.projectedNormal = bundle.ProbeCompInput.projectionResults.normal;
            this.signedDistance = bundle.ProbeCompResult.signedDistance;
            this.edgeProjection = bundle.ProbeCompInput.projectionResults.edgeProjection;
        }
    }
}
