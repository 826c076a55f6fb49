/*
 * Declares the values a mesh generator reads (edge length, hole filling, scan direction,
 * smoothing, refinement and reduction) as a serializable settings profile.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;

namespace GARSALIA.Meshing;

public interface IMeshGeneratorSettings : ISettingsProfile, IBlurSerializable
{
    double AverageEdgeLength { get; set; }

    double SmallestHoleDiameter { get; set; }

    bool IgnoreScanDirection { get; set; }

    MeshHoleFillMethod FillNonRegularHoles { get; set; }

    double MaximalHoleElongationRatio { get; set; }

    double SmoothingDistanceFactor { get; set; }
    bool BorderImprovement { get; set; }
    double Smoothing { get; set; }

    bool Refine { get; set; }
    double RefineMaxDeviation { get; set; }
    double DistanceWrongPoint { get; set; }

    bool Reduce { get; set; }
    double ReduceMaxDeviation { get; set; }
    double ReduceMaxEdgeLength { get; set; }

    /// <summary>
    /// Returns a string built from these settings for the given scale factor.
    /// </summary>
    string WriteSettingsFile(double scale);
}
