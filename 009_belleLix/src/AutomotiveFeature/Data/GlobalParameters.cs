/*
 * Option classes arranged as an inheritance tree rooted at GlobalParameters: contour-point,
 * feature-common and flush-or-gap settings derive from it, non-measurable and measurable settings
 * derive from FeatureCommonParameters, and MeasurablePlanarParameters refines the measurable one.
 * The advanced option classes sit outside the tree and are reached through fields. Every field is
 * public and mutable, so callers change defaults by assignment after construction.
 */
using valradex.Math;
using valradex.Point;

using valradex.Data.Surface;
using valradex.Data.Line;
using valradex.Data.Cloud;


namespace belleLix.AutomotiveFeature.Data
{
    public class GlobalParameters
    {
        public bool OutputOptional;
        public bool ForceComputation;

        /// <summary>
        /// Defaults to true; of the other boolean switches here only LogOnConsole and
        /// CreateSpecificFolders also start true.
        /// </summary>
        public bool AccurateComputation = true;

        /// <summary>
        /// Nullable, so an unset value stays distinguishable from an explicit false.
        /// </summary>
        public bool? NoisyData;
        public MGVectorT<double>? OffsetAlignment;
        
        public bool DebugMode;
        public bool LogInFile;
        public string OutputDirectory;

        public bool LogOnConsole = true;
        public bool CreateSpecificFolders = true;
    }

    /// <summary>
    /// Derives straight from GlobalParameters, so MaxAverageDistance, CleaningDistance,
    /// FilterCloudWithDistance and MinPointCloudSize are declared again here rather than inherited.
    /// </summary>
    public class ContourPointParameters : GlobalParameters
    {
        public bool UseCompleteCloud;

        public double SphereSize = 1.0;
        public int MinPointCloudSize = 10;
        public double MaxAverageDistance = 0.3;
        public double MaxDistanceBetweenPoints = 1.0;

        public MGVectorT<double>? NominalPlaneNormal;
        public bool IsFlippedContour;

        public double CleaningDistance = 5.0;
        public double? MaxDeviation;

        public bool FilterCloudWithDistance;
    }
        
    public class AdvancedNonMeasurableFeatureParameters
    {
        public bool ForceSectorNumbers;
        public int SectorNumberToBeForcedTo = 360;
        public int SectorExtractionNumberToBeForcedTo = 36;
        public MethodToComputeFeature ForceMethodToDeterminateFeaturePoint = MethodToComputeFeature.DefaultMethod;
        public int NumberOfSegmentsAlongX = 3;
        public int NumberOfSegmentsAlongY = 5;
        public double RingBandNormalAngleInDegreesFilter = 90;
    }

    public class AdvancedMeasurableFeatureParameters
    {
        public double RingBandNormalAngleInDegreesFilter = 90;
        public double HoleWallNormalAngleInDegreesFilter = 90;
    }

    public class FeatureCommonParameters : GlobalParameters
    {
        public IMPointCloud AdditionalData;
        public bool CheckBestPlaneStability;

        public bool FilterCloud = true;
        public double MaxAverageDistance = 0.3;
        public double MaxDeviationBetweenNominalAndComputedFeature = 2.0;

        public double CleaningDistance = 5.0;
        public bool FilterCloudWithDistance;

        public bool ForceMinPercentageOfPointRepartition;
        public double MinPercentageOfPointRepartition = 0.8;
    }

    public class NonMeasurableParameters : FeatureCommonParameters
    {
        public bool FilterAdditionalData;
        public double PcOfRemovableWorstPoints = 0.1;
        /// <summary>
        /// Both operands are double literals, so this evaluates to 0.00001; written as 1/100000 it
        /// would be integer division and give 0.
        /// </summary>
        public double ToleranceInAdditionalData = 1.0/100000.0;

        /// <summary>
        /// Each new NonMeasurableParameters creates its own advanced-options object, so the field
        /// is non-null unless a caller replaces it.
        /// </summary>
        public AdvancedNonMeasurableFeatureParameters AdvancedNMOptions= new AdvancedNonMeasurableFeatureParameters();

    }

    public class MeasurableParameters : FeatureCommonParameters
    {
        public bool NeedToForceBestFitNormal;
        public bool? InverseOffsetDirection;

        public int MinPointCloudSize = 10;

        public AdvancedMeasurableFeatureParameters AdvancedMOptions = new AdvancedMeasurableFeatureParameters();
    }

    public class MeasurablePlanarParameters : MeasurableParameters
    {
        /// <summary>
        /// The base field initializer sets NeedToForceBestFitNormal to false first; this
        /// constructor body runs afterwards and turns it on for this subtype.
        /// </summary>
        public MeasurablePlanarParameters()
        {
            this.NeedToForceBestFitNormal = true;
        }
    }

    public class FlushOrGapCommonParameters : GlobalParameters
    {
        public double GapToContourMaxDistance = 0.1;
        public bool ComputeOnRefinedSpline = true;
    }

    public class ExtendedFlushOrGapParameters : FlushOrGapCommonParameters
    {
        public double MaxDeviation = 0.007;
        public double SectionThickness = 2.0;
        public bool ComputeSectionOnMesh = true;
        public double MaxDistanceExplode = 0.5;
    }
}
