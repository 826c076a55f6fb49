/*
 * Stores eighteen numeric and boolean options as public fields with default values and moves them
 * through BlurSerializer. Serialize and the protected constructor form a pair that writes and
 * reads the same values in the same order. Set copies every value from another instance, and the
 * copy constructor relies on it. IsEqualTo compares all eighteen values, while
 * AreStripeFiltersEqual checks a subset of eight.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing;

[Blur("ScanPassAccumulatorOptions", 0)]
public class ScanPassAccumulatorOptions : IBlurSerializable
{
    /// <summary>
    /// Field initializers set the defaults and run in every constructor; the deserializing and copy
    /// constructors then overwrite all of them.
    /// </summary>
    public bool StripeFilterUsesIncidentAngleLimit = true;
    public double StripeFilterIncidentAngleLimit = 60.0;

    public bool StripeFilterSmoothes = true;
    public double StripeFilterSmoothingBasisDistance = 0.02;
    public double StripeFilterSmoothingDeviation = 0.001;

    public double StripeFilterSmallestSegment = 0.04;
    public double ReducedCloudVoxelSize = 0.02;
    /// <summary>
    /// Expression-bodied, so each read builds a fresh instance with the field defaults, and
    /// changing one never affects the next caller's Default.
    /// </summary>
    public static ScanPassAccumulatorOptions Default => new ScanPassAccumulatorOptions();

    public double RoughMeshVoxelSize = 0.05;

    public bool RoughMeshReducePasses = false;
    public double RoughMeshReductionTolerance = 0.0005;

    public bool RoughMeshStitchPasses = false;

    public double ClippingPlaneOffset = 0.1;

    public double SmallestHoleInPart = 0.2;

    public double FinalMeshTolerance = 0.0001;
    public double DecimateToleranceFactor = 5.0;

    public double FinalOutlierDeviation = 0.01;
    /// <summary>
    /// The only int option: Serialize writes it with the int overload, so the reading constructor
    /// uses ReadInt at the matching position.
    /// </summary>
    public int FinalMaxFacetCount = 5000000;
    public double FinalMinFacetEdgeLengthFactor = 5;

    /// <summary>
    /// Writes all eighteen fields in alphabetical order of their names, and the reading constructor
    /// repeats that order exactly. Values are read back by position, not by name, so a new field
    /// must be added to both at the same position and with the same type.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
        s.Write(ClippingPlaneOffset);
        s.Write(DecimateToleranceFactor);
        s.Write(FinalMaxFacetCount);
        s.Write(FinalMeshTolerance);
        s.Write(FinalMinFacetEdgeLengthFactor);
        s.Write(FinalOutlierDeviation);
        s.Write(ReducedCloudVoxelSize);
        s.Write(RoughMeshReducePasses);
        s.Write(RoughMeshReductionTolerance);
        s.Write(RoughMeshStitchPasses);
        s.Write(RoughMeshVoxelSize);
        s.Write(SmallestHoleInPart);
        s.Write(StripeFilterIncidentAngleLimit);
        s.Write(StripeFilterSmallestSegment);
        s.Write(StripeFilterSmoothes);
        s.Write(StripeFilterSmoothingBasisDistance);
        s.Write(StripeFilterSmoothingDeviation);
        s.Write(StripeFilterUsesIncidentAngleLimit);
    }
    /// <summary>
    /// Rebuilds an instance from data written by Serialize, reading the values in the identical
    /// order; the field initializers run first and are then overwritten.
    /// </summary>
    protected ScanPassAccumulatorOptions(BlurSerializer s)
    {
        ClippingPlaneOffset = s.ReadDouble();
        DecimateToleranceFactor = s.ReadDouble();
        FinalMaxFacetCount = s.ReadInt();
        FinalMeshTolerance = s.ReadDouble();
        FinalMinFacetEdgeLengthFactor = s.ReadDouble();
        FinalOutlierDeviation = s.ReadDouble();
        ReducedCloudVoxelSize = s.ReadDouble();
        RoughMeshReducePasses = s.ReadBool();
        RoughMeshReductionTolerance = s.ReadDouble();
        RoughMeshStitchPasses = s.ReadBool();
        RoughMeshVoxelSize = s.ReadDouble();
        SmallestHoleInPart = s.ReadDouble();
        StripeFilterIncidentAngleLimit = s.ReadDouble();
        StripeFilterSmallestSegment = s.ReadDouble();
        StripeFilterSmoothes = s.ReadBool();
        StripeFilterSmoothingBasisDistance = s.ReadDouble();
        StripeFilterSmoothingDeviation = s.ReadDouble();
        StripeFilterUsesIncidentAngleLimit = s.ReadBool();
    }

    /// <summary>
    /// Leaves every field at its initializer default, the same values Default returns.
    /// </summary>
    public ScanPassAccumulatorOptions()
    {
    }
    /// <summary>
    /// Starts from the defaults, then Set overwrites all eighteen fields with src's values; a null
    /// src throws NullReferenceException on the first field access.
    /// </summary>
    public ScanPassAccumulatorOptions(ScanPassAccumulatorOptions src)
    {
        Set(src);
    }
    /// <summary>
    /// Copies each of the eighteen fields from src in a grouped order that need not match the
    /// serialization order. A field added to the class but left out here keeps its old value after
    /// Set and in the copy constructor.
    /// </summary>
    public void Set(ScanPassAccumulatorOptions src)
    {
        StripeFilterUsesIncidentAngleLimit = src.StripeFilterUsesIncidentAngleLimit;
        StripeFilterIncidentAngleLimit = src.StripeFilterIncidentAngleLimit;

        StripeFilterSmoothes = src.StripeFilterSmoothes;
        StripeFilterSmoothingBasisDistance = src.StripeFilterSmoothingBasisDistance;
        StripeFilterSmoothingDeviation = src.StripeFilterSmoothingDeviation;
        
        StripeFilterSmallestSegment = src.StripeFilterSmallestSegment;
        ReducedCloudVoxelSize = src.ReducedCloudVoxelSize;

        RoughMeshVoxelSize = src.RoughMeshVoxelSize;

        RoughMeshReducePasses = src.RoughMeshReducePasses;
        RoughMeshReductionTolerance = src.RoughMeshReductionTolerance;

        RoughMeshStitchPasses = src.RoughMeshStitchPasses;
        
        ClippingPlaneOffset = src.ClippingPlaneOffset;
        
        SmallestHoleInPart = src.SmallestHoleInPart;
        
        FinalMeshTolerance = src.FinalMeshTolerance;
        DecimateToleranceFactor = src.DecimateToleranceFactor;
        
        FinalOutlierDeviation = src.FinalOutlierDeviation;
        
        FinalMaxFacetCount = src.FinalMaxFacetCount;
        
        FinalMinFacetEdgeLengthFactor = src.FinalMinFacetEdgeLengthFactor;
    }
    /// <summary>
    /// Returns false at the first field that differs, so all eighteen must match. Doubles are
    /// compared with exact ==, so values that differ only in the last bit count as different, and a
    /// NaN field gives false even when compared with itself.
    /// </summary>
    public bool IsEqualTo(ScanPassAccumulatorOptions src)
    {
        if (StripeFilterUsesIncidentAngleLimit != src.StripeFilterUsesIncidentAngleLimit)return false;
        if (StripeFilterIncidentAngleLimit != src.StripeFilterIncidentAngleLimit)return false;
        if (StripeFilterSmoothes != src.StripeFilterSmoothes)return false;
        if (StripeFilterSmoothingBasisDistance != src.StripeFilterSmoothingBasisDistance)return false;
        if (StripeFilterSmoothingDeviation != src.StripeFilterSmoothingDeviation)return false;
        if (StripeFilterSmallestSegment != src.StripeFilterSmallestSegment)return false;
        if (ReducedCloudVoxelSize != src.ReducedCloudVoxelSize)return false;
        if (RoughMeshVoxelSize != src.RoughMeshVoxelSize)return false;
        if (RoughMeshReducePasses != src.RoughMeshReducePasses)return false;
        if (RoughMeshReductionTolerance != src.RoughMeshReductionTolerance)return false;
        if (RoughMeshStitchPasses != src.RoughMeshStitchPasses)return false;
        if (ClippingPlaneOffset != src.ClippingPlaneOffset)return false;
        if (SmallestHoleInPart != src.SmallestHoleInPart)return false;
        if (FinalMeshTolerance != src.FinalMeshTolerance)return false;
        if (DecimateToleranceFactor != src.DecimateToleranceFactor)return false;
        if (FinalOutlierDeviation != src.FinalOutlierDeviation)return false;
        if (FinalMaxFacetCount != src.FinalMaxFacetCount)return false;
        if (FinalMinFacetEdgeLengthFactor != src.FinalMinFacetEdgeLengthFactor)return false;

        return true;
    }
    /// <summary>
    /// Compares only ClippingPlaneOffset, SmallestHoleInPart and the six StripeFilter fields. For
    /// example, two instances that are equal except for RoughMeshVoxelSize values of 0.05 and 0.1
    /// give true here but false from IsEqualTo.
    /// </summary>
    public bool AreStripeFiltersEqual(ScanPassAccumulatorOptions src)
    {
        if (ClippingPlaneOffset != src.ClippingPlaneOffset) {return false;}
        if (SmallestHoleInPart != src.SmallestHoleInPart) {return false;}
        if (StripeFilterUsesIncidentAngleLimit != src.StripeFilterUsesIncidentAngleLimit) {return false;}
        if (StripeFilterIncidentAngleLimit != src.StripeFilterIncidentAngleLimit) {return false;}
        if (StripeFilterSmoothes != src.StripeFilterSmoothes) {return false;}
        if (StripeFilterSmoothingBasisDistance != src.StripeFilterSmoothingBasisDistance) {return false;}
        if (StripeFilterSmoothingDeviation != src.StripeFilterSmoothingDeviation) {return false;}
        if (StripeFilterSmallestSegment != src.StripeFilterSmallestSegment) {return false;}
        return true;
    }
}
