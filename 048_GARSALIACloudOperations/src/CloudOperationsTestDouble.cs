/*
 * Implements ICloudOperations with fixed do-nothing results. Every stripe filter preset is all
 * zeros. Noise reduction and stripe filter creation return null. Each edge point search returns
 * false and sets its outputs to NVector3.Invalid. No state is held, so calls may come in any order
 * and one instance can be shared.
 */
#nullable enable
using System.Collections.Generic;
using GARSALIA.CAD;
using GARSALIA.Core;

namespace GARSALIA.CloudOperations;

/// <summary>
/// None of the arguments are read or checked, so null lists, meshes or edge points do not throw
/// here.
/// </summary>
internal class CloudOperationsTestDouble : ICloudOperations
{
    public ICloudOperations.StripeFilterConfiguration GetHighDensityStripeFilterConfiguration()
    {
        // Each preset builds a fresh object, so a caller changing the returned configuration does
        // not affect later calls. All four presets compare equal by value.
        return new ICloudOperations.StripeFilterConfiguration(0, 0, 0, 0);
    }

    public ICloudOperations.StripeFilterConfiguration GetSlowAndDetailedStripeFilterConfiguration()
    {
        return new ICloudOperations.StripeFilterConfiguration(0, 0, 0, 0);

    }
    public ICloudOperations.StripeFilterConfiguration GetFastSmoothedStripeFilterConfiguration()
    {
        return new ICloudOperations.StripeFilterConfiguration(0, 0, 0, 0);

    }
    public ICloudOperations.StripeFilterConfiguration GetNormalStripeFilterConfiguration()
    {
        return new ICloudOperations.StripeFilterConfiguration(0, 0, 0, 0);

    }
    public List<int> CloudNoiseReduction(uint noiseThreshold, IList<NVector3> cloudPoints, GeneralProgressDelegate progDelegate)
    {
        // Yields null rather than an index list, whatever the cloud contains.
        return null;
    }


    public bool FindEdgePointFromCloud(IList<NVector3> cloudPoints, IList<NVector3f> cloudDirs, CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod,
        string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint)
    {
        // Out parameters must be assigned before returning. Invalid is set on every output
        // alongside the false result, so no usable point or normal is reported.
        nominalSurfacePoint = NVector3.Invalid;
        nominalSurfaceNormal = NVector3.Invalid;
        measuredSurfacePoint = NVector3.Invalid;
        return false;
    }
    public bool FindEdgePointFromMesh(NMesh referenceMesh, CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod,
        string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal, out NVector3 measuredSurfacePoint)
    {
        nominalSurfacePoint = NVector3.Invalid;
        nominalSurfaceNormal = NVector3.Invalid;
        measuredSurfacePoint = NVector3.Invalid;
        return false;
    }

    public bool FindEdgePointNoReference(CADEdgePoint cadEdgePoint, ICloudOperations.EdgePointMethod edgePointMethod, string name, bool noiseFilter,
        out NVector3 nominalSurfacePoint, out NVector3 nominalSurfaceNormal)
    {
        nominalSurfacePoint = NVector3.Invalid;
        nominalSurfaceNormal = NVector3.Invalid;
        return false;
    }

    public IStripeFilter CreateStripeFilter(ICloudOperations.StripeFilterConfiguration config)
    {
        // No filter object is created, so the caller gets null and has nothing to Dispose.
        return null;
    }

}
