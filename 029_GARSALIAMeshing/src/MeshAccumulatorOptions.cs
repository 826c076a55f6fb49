/*
 * Holds the tunable values for accumulating scans into a mesh, and supports BlurSerializer round
 * trips, copying and comparison. Serialize and the protected reading constructor must list the
 * fields in the same order (here alphabetical), because values are read back by position, not by
 * name. A new field must go into the same place in both lists, and into Set and IsEqualTo.
 * Default, the parameterless constructor and the field initializers supply the starting values,
 * and the copy constructor works through Set.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    [Blur("MeshAccumulatorOptions")]
    public class MeshAccumulatorOptions
        : IBlurSerializable
    {
        #region NonBlur Members
        /// <summary>
        /// Serialize writes this first and the reading constructor reads it first; Set and
        /// IsEqualTo copy and compare it like every other field.
        /// </summary>
        public bool AutoSetVoxelSize;
        #endregion NonBlur Members

        /// <summary>
        /// Builds a new instance on every access, so a caller that changes the returned object does
        /// not change what the next caller gets.
        /// </summary>
        public static MeshAccumulatorOptions Default
            => (new MeshAccumulatorOptions());

        #region IBlurSerializable Members
        /// <summary>
        /// Writes all twenty fields in alphabetical order, and the reading constructor relies on
        /// exactly this order; moving one line here without moving its twin there shifts every
        /// later value into the wrong field.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(AutoSetVoxelSize);
            s.Write(ClippingPlaneOffset);
            s.Write(CriticalTiltAngle);
            s.Write(DecimateSharpEdgeToleranceFactor);
            s.Write(DecimateToleranceFactor);
            s.Write(FinalMaxFacetCount);
            s.Write(FinalMinFacetEdgeLengthFactor);
            s.Write(FinalOutlierDeviation);
            s.Write(FinalRefineOptions);
            s.Write(FinalReOrganize);
            s.Write(FinalTolerance);
            s.Write(IsVisualPass);
            s.Write(MaxFacetEdgeLengthFactor);
            s.Write(MaxIncidentAngle);
            s.Write(RemoveBadFacets);
            s.Write(StitchMaxSurfaceSeparationFactor);
            s.Write(StitchOptions);
            s.Write(StripeOverlap);
            s.Write(VisualVoxelFactor);
            s.Write(VoxelSize);
        }
        #endregion IBlurSerializable Members

        /// <summary>
        /// The initializers give the defaults used by new and Default; in the reading constructor
        /// they run first and are then overwritten by the stored values.
        /// </summary>
        public double VoxelSize = .0200;
        public double VisualVoxelFactor = 1.0;
        public bool IsVisualPass = true;
        public double MaxFacetEdgeLengthFactor = 4.0;
        public double MaxIncidentAngle = 50.0;
        public bool RemoveBadFacets = true;
        public double ClippingPlaneOffset = .100;
        public int StripeOverlap = 6;
        public double CriticalTiltAngle = 40.0;
        public double StitchMaxSurfaceSeparationFactor = 2.5;
        public int StitchOptions = 15;
        public double FinalTolerance = .00010;
        public double DecimateToleranceFactor = 10.0;
        public double DecimateSharpEdgeToleranceFactor = 5.0;
        public double FinalOutlierDeviation = .100;
        public int FinalReOrganize = 1;
        public int FinalRefineOptions = 5;
        public int FinalMaxFacetCount = 5000000;
        public double FinalMinFacetEdgeLengthFactor = 1.000;

        /// <summary>
        /// Rebuilds an instance from a stream produced by Serialize, reading each value as the type
        /// it was written (bool, double or int); a type mismatch or a change of order misreads
        /// every value that follows.
        /// </summary>
        protected MeshAccumulatorOptions(BlurSerializer s)
        {
            AutoSetVoxelSize = s.ReadBool();
            ClippingPlaneOffset = s.ReadDouble();
            CriticalTiltAngle = s.ReadDouble();
            DecimateSharpEdgeToleranceFactor = s.ReadDouble();
            DecimateToleranceFactor = s.ReadDouble();
            FinalMaxFacetCount = s.ReadInt();
            FinalMinFacetEdgeLengthFactor = s.ReadDouble();
            FinalOutlierDeviation = s.ReadDouble();
            FinalRefineOptions = s.ReadInt();
            FinalReOrganize = s.ReadInt();
            FinalTolerance = s.ReadDouble();
            IsVisualPass = s.ReadBool();
            MaxFacetEdgeLengthFactor = s.ReadDouble();
            MaxIncidentAngle = s.ReadDouble();
            RemoveBadFacets = s.ReadBool();
            StitchMaxSurfaceSeparationFactor = s.ReadDouble();
            StitchOptions = s.ReadInt();
            StripeOverlap = s.ReadInt();
            VisualVoxelFactor = s.ReadDouble();
            VoxelSize = s.ReadDouble();
        }

        public MeshAccumulatorOptions()
        { }

        /// <summary>
        /// Copies src field by field through Set; a null src throws NullReferenceException inside
        /// Set.
        /// </summary>
        public MeshAccumulatorOptions(MeshAccumulatorOptions src)
            => Set(src);

        /// <summary>
        /// Overwrites all twenty fields from src, so afterwards IsEqualTo(src) returns true, unless
        /// a double is NaN, since NaN != NaN.
        /// </summary>
        public void Set(MeshAccumulatorOptions src)
        {
            AutoSetVoxelSize = src.AutoSetVoxelSize;
            VoxelSize = src.VoxelSize;
            VisualVoxelFactor = src.VisualVoxelFactor;
            IsVisualPass = src.IsVisualPass;
            MaxFacetEdgeLengthFactor = src.MaxFacetEdgeLengthFactor;
            MaxIncidentAngle = src.MaxIncidentAngle;
            RemoveBadFacets = src.RemoveBadFacets;
            ClippingPlaneOffset = src.ClippingPlaneOffset;
            StripeOverlap = src.StripeOverlap;
            CriticalTiltAngle = src.CriticalTiltAngle;
            StitchMaxSurfaceSeparationFactor = src.StitchMaxSurfaceSeparationFactor;
            StitchOptions = src.StitchOptions;
            FinalTolerance = src.FinalTolerance;
            DecimateToleranceFactor = src.DecimateToleranceFactor;
            DecimateSharpEdgeToleranceFactor = src.DecimateSharpEdgeToleranceFactor;
            FinalOutlierDeviation = src.FinalOutlierDeviation;
            FinalReOrganize = src.FinalReOrganize;
            FinalRefineOptions = src.FinalRefineOptions;
            FinalMaxFacetCount = src.FinalMaxFacetCount;
            FinalMinFacetEdgeLengthFactor = src.FinalMinFacetEdgeLengthFactor;
        }

        /// <summary>
        /// Returns false at the first field that differs and true only if all twenty match. Doubles
        /// are compared with != and no tolerance, so 0.02 and 0.020000001 count as different. A
        /// null src throws at the first comparison.
        /// </summary>
        public bool IsEqualTo(MeshAccumulatorOptions src)
        {
            if(AutoSetVoxelSize != src.AutoSetVoxelSize)
                return (false);
            if(VoxelSize != src.VoxelSize)
                return (false);
            if(VisualVoxelFactor != src.VisualVoxelFactor)
                return (false);
            if(IsVisualPass != src.IsVisualPass)
                return (false);
            if(MaxFacetEdgeLengthFactor != src.MaxFacetEdgeLengthFactor)
                return (false);
            if(MaxIncidentAngle != src.MaxIncidentAngle)
                return (false);
            if(RemoveBadFacets != src.RemoveBadFacets)
                return (false);
            if(ClippingPlaneOffset != src.ClippingPlaneOffset)
                return (false);
            if(StripeOverlap != src.StripeOverlap)
                return (false);
            if(CriticalTiltAngle != src.CriticalTiltAngle)
                return (false);
            if(StitchMaxSurfaceSeparationFactor != src.StitchMaxSurfaceSeparationFactor)
                return (false);
            if(StitchOptions != src.StitchOptions)
                return (false);
            if(FinalTolerance != src.FinalTolerance)
                return (false);
            if(DecimateToleranceFactor != src.DecimateToleranceFactor)
                return (false);
            if(DecimateSharpEdgeToleranceFactor != src.DecimateSharpEdgeToleranceFactor)
                return (false);
            if(FinalOutlierDeviation != src.FinalOutlierDeviation)
                return (false);
            if(FinalReOrganize != src.FinalReOrganize)
                return (false);
            if(FinalRefineOptions != src.FinalRefineOptions)
                return (false);
            if(FinalMaxFacetCount != src.FinalMaxFacetCount)
                return (false);
            if(FinalMinFacetEdgeLengthFactor != src.FinalMinFacetEdgeLengthFactor)
                return (false);

            return(true);
        }
    }
}
