/*
 * Adapts the Reshaper-backed Operations and StripeFilter to ICloudOperations, exported through
 * System.Composition as a shared part. The edge-point methods pass their arguments and out values
 * straight through to Operations. Noise reduction first wraps the caller's progress delegate in a
 * progress handler. The remaining methods build stripe filters and four preset configurations.
 */
using System.Composition;
using System.Threading;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Reshaper.Common;

namespace GARSALIA.CloudOperations.Reshaper;

/// <summary>
/// Implementation of ICloudOperations interface using Reshaper library
/// </summary>
[Export(typeof(ICloudOperations))]
[Shared]
class ReshaperCloudOperations : ICloudOperations
{
    public List<int> CloudNoiseReduction(uint noiseThreshold, IList<NVector3> cloudPoints,
        GeneralProgressDelegate generalProgressDel)
    {
        // The handler gets CancellationToken.None, so this call offers no token-based
        // cancellation, and progress reaches the caller only through the delegate set next.
        RSProgressCancelHandler progressCancelHandler = new RSProgressCancelHandler(CancellationToken.None,
            nameof(Operations.NoiseReduction), 5.0, true);
        progressCancelHandler.ProgressDelegate = generalProgressDel;
        // The delegate is attached and progress reset before GetThermometer, so the thermometer
        // passed to NoiseReductionSplit comes from a handler already set up for this call.
        progressCancelHandler.ResetProgress();
        return Operations.NoiseReductionSplit(cloudPoints, noiseThreshold, progressCancelHandler.GetThermometer());
    }


    /// <summary>
    /// Unlike the mesh and no-reference variants, this one also takes per-point directions in
    /// cloudDirs alongside the points.
    /// </summary>
    public bool FindEdgePointFromCloud(IList<NVector3> cloudPoints, IList<NVector3f> cloudDirs, CADEdgePoint cadEdgePoint,
        ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint,
        out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint)
    {
        return Operations.FindEdgePointFromCloud(cloudPoints, cloudDirs, cadEdgePoint, edgePointMethod, name, noiseFilter,
            out nominalSurfacePoint,
            out nominalSurfaceNormal, out measuredSurfacePoint);
    }


    public bool FindEdgePointFromMesh(NMesh referenceMesh, CADEdgePoint cadEdgePoint,
        ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter, out NVector3 nominalSurfacePoint,
        out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint)
    {
        return Operations.FindEdgePointFromMesh(referenceMesh, cadEdgePoint, edgePointMethod, name, noiseFilter,
            out nominalSurfacePoint,
            out nominalSurfaceNormal, out measuredSurfacePoint);
    }


    /// <summary>
    /// Works from the CAD edge point alone, so it yields only nominal values and no measured
    /// surface point.
    /// </summary>
    public bool FindEdgePointNoReference(CADEdgePoint cadEdgePoint,
        ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal)
    {
        return Operations.FindEdgePointNoReference(cadEdgePoint, edgePointMethod, name, noiseFilter,
            out nominalSurfacePoint,
            out nominalSurfaceNormal);
    }



    /// <summary>
    /// The returned StripeFilter also implements IDisposable and owns an MStripeFilter, and
    /// disposing it releases that filter.
    /// </summary>
    public IStripeFilter CreateStripeFilter(ICloudOperations.StripeFilterConfiguration config)
    {
        return new StripeFilter(config);
    }

    public ICloudOperations.StripeFilterConfiguration GetHighDensityStripeFilterConfiguration()
    {
        // All four presets pass 60 degrees as the last argument.
        return new ICloudOperations.StripeFilterConfiguration(
            0.015 / 25.4,
            0.0075,
            1.0 / 25.4,
            60 // in degree
        );
    }

    /// <summary>
    /// From this slow, detailed preset through normal to fast, smoothed, each of the three scaled
    /// values grows; for example, the first goes 0.015, 0.025, 0.05 before division by 25.4.
    /// </summary>
    public ICloudOperations.StripeFilterConfiguration GetSlowAndDetailedStripeFilterConfiguration()
    {
        return new ICloudOperations.StripeFilterConfiguration(
            0.015 / 25.4,
            0.5 / 25.4,
            1.5 / 25.4,
            60 // in degree
        );
    }

    public ICloudOperations.StripeFilterConfiguration GetNormalStripeFilterConfiguration()
    {
        return new ICloudOperations.StripeFilterConfiguration(
            0.025 / 25.4,
            1.0 / 25.4,
            3 / 25.4,
            60 // in degree
        );
    }

    public ICloudOperations.StripeFilterConfiguration GetFastSmoothedStripeFilterConfiguration()
    {
        return new ICloudOperations.StripeFilterConfiguration(
            0.05 / 25.4,
            1.65 / 25.4,
            5.0 / 25.4,
            60 // in degree
        );
    }
}
