/*
 * Inputs, options and outputs for a flush-or-gap measurement along two paths: one starts from two
 * existing side sections, the other from a Reference wrapper plus a section normal. Both return a
 * Configuration; the mesh-or-point-cloud output also carries two section multilines, and each
 * output attaches AdditionalFlushAndGapOutput diagnostics.
 */
using System;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;
using valradex.Point;
using valradex.Math;
using belleLix;

namespace belleLix.AutomotiveFeature.FlushAndGap.FlushOrGap
{
    public class ExtractFromMultilinesInput
    {
        public valradex.Data.Line.IMMultiline FirstSideSection;
        public valradex.Data.Line.IMMultiline SecondSideSection;
        public valradex.Point.MGPointT<Double> ReferencePoint;
        public valradex.Math.MGVectorT<Double> OuterSurfaceDirection;
    }

    public class ExtractFromMeshOrPointCloudInput
    {
        public valradex.IWrapper Reference;
        public valradex.Point.MGPointT<Double> ReferencePoint;
        public valradex.Math.MGVectorT<Double> OuterSurfaceDirection;
        public valradex.Math.MGVectorT<Double> SectionNormal;
    }

    public class Option
    {
        public ESubCase Case;
        /// <summary>
        /// Nullable, so giving no offset is distinct from an offset of zero.
        /// </summary>
        public double? Offset;
    }

    public class Configuration
    {
        /// <summary>
        /// Three surface points for each side, master and gauge, with Value as the single number
        /// the configuration carries.
        /// </summary>
        public IMFSurfacePoint MasterRep1;
        public IMFSurfacePoint MasterRep2;
        public IMFSurfacePoint MasterGapPoint;
        public IMFSurfacePoint GaugeRep1;
        public IMFSurfacePoint GaugeRep2;
        public IMFSurfacePoint GaugeGapPoint;
        public double Value;
    }

    public class ExtractFromMultilinesOutput
    {
        public Configuration FlushOrGapConfig;
        public belleLix.AutomotiveFeature.Data.AdditionalFlushAndGapOutput OptionalData;
    }

    public class ExtractFromMeshOrPointCloudOutput
    {
        public Configuration FlushOrGapConfig;
        public valradex.Data.Line.IMMultiline ReferenceSideSection;
        public valradex.Data.Line.IMMultiline BSideSection;
        public belleLix.AutomotiveFeature.Data.AdditionalFlushAndGapOutput OptionalData;
    }
}
