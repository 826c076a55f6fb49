/*
 * Diagnostic records that computations return next to their main result. AdditionalOutput is the
 * OptionalData type of every circle, fastener and slot Output in this document, and
 * AdditionalFlushAndGapOutput is the type the flush-or-gap outputs use. The Named types pair an
 * enum name with a point-on-surface, point-on-section or edge-point payload, and
 * AdditionalContourPointsOutput gathers lists of them.
 */
using System.Collections.Generic;
using valradex.Math;
using valradex.Point;

using valradex.Data.Surface;
using valradex.Data.Line;
using valradex.Data.Cloud;


namespace belleLix.AutomotiveFeature.Data
{
    public class AdditionalOutput
    {
        public valradex.Data.Cloud.IMPointCloud BestFitPoint;
        public valradex.Data.Cloud.IMPointCloud Inside;
        public valradex.Data.Cloud.IMPointCloud ProjectedInside;
        public valradex.Data.Cloud.IMPointCloud RingBand;
        public valradex.Data.Cloud.IMPointCloud FilteredAdditionalData;
        /// <summary>
        /// Plain doubles, so both read 0 until a producer assigns them.
        /// </summary>
        public double BestFitRMS;
        public double BestFitMaxDeviation;
    }

    /// <summary>
    /// Collects the multilines behind a flush-or-gap value: master and gauge sections, the parts of
    /// each that were used, and the master, gauge, distance and tangent lines.
    /// </summary>
    public class AdditionalFlushAndGapOutput
    {
        public valradex.Data.Cloud.IMPointCloud BestFitPoint;
        public valradex.Data.Line.IMMultiline MasterSection;
        public valradex.Data.Line.IMMultiline GaugeSection;
        public valradex.Data.Line.IMMultiline UsedMasterSection;
        public valradex.Data.Line.IMMultiline UsedGaugeSection;
        public valradex.Data.Line.IMMultiline MasterLine;
        public valradex.Data.Line.IMMultiline GaugeLine;
        public valradex.Data.Line.IMMultiline DistanceLine;
        public valradex.Data.Line.IMMultiline TangentAtMasterPoint;
    }

    public class AdditionalPointOnSurfaceOutput
    {
        public valradex.Data.Cloud.IMPointCloud BestFitPoint;
        public valradex.Data.Surface.IMMesh Surface;
        public valradex.Data.Line.IMMultiline ProjectionLine;
    }

    public class AdditionalPointOnSectionOutput
    {
        public valradex.Data.Cloud.IMPointCloud BestFitPoint;
        public valradex.Data.Line.IMMultiline Section;
        public valradex.Data.Line.IMMultiline ProjectionLine;
    }

    public class NamedAdditionalPointOnSurfaceOutput
    {
        public OptionalPointOnSurfaceOutputName Name;
        public AdditionalPointOnSurfaceOutput PointOnSurface;
    }

    public class NamedAdditionalPointOnSectionOutput
    {
        public OptionalPointOnSectionOutputName Name;
        public AdditionalPointOnSectionOutput PointOnSection;
    }
    
    public class NamedAdditionalEdgePointOutput
    {
        public OptionalEdgePointOutputName Name;
        /// <summary>
        /// Edge points carry two section multilines and a point directly, unlike the surface and
        /// section variants, which wrap a separate payload object.
        /// </summary>
        public valradex.Data.Line.IMMultiline SectionPlane1;
        public valradex.Data.Line.IMMultiline SectionPlane2;
        public MGPointT<double> EdgePoint;
    }

    public class AdditionalContourPointsOutput
    {
        public valradex.Data.Cloud.IMPointCloud BestFitPoint;
        public valradex.Data.Feature.IMFPlane SectionPlane;
        public valradex.Data.Line.IMMultiline SectionProfile;
        /// <summary>
        /// The three lists start null; a producer must create each one before adding entries.
        /// </summary>
        public IList<NamedAdditionalPointOnSurfaceOutput> PointsOnSurfaceOutputs;
        public IList<NamedAdditionalPointOnSectionOutput> PointsOnSectionOutputs;
        public IList<NamedAdditionalEdgePointOutput> EdgePointsOutputs;
    }
}
