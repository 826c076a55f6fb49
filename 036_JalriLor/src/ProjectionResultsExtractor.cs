/*
 * Holds the working state for converting native point-projection results into managed
 * PointProjectionResults. This covers the input points, breps with their transforms, inverse
 * transforms and scale factors, maps from rep items and breps to their models, and the brep, shell
 * and face currently being visited together with their path strings. The context frees only
 * sortedExchangeResults; none of the other native pointers are released here.
 * ProjectionResultsExtractor simply keeps a reference to one such context.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Geometry;
using GARSALIA.Logging;

public unsafe class ProjectionResultsExtractorCtx : IDisposable
{
    public ILogIt logger;
    public CancellationToken cancellationToken = new CancellationToken();
    public PointList* inputPoints;
    public bool inputPointsHasDirections = default;
    public A3DProjectedPointCloudData* pExchangeResults;
    public PointProjectionResults finalResults = null;
    public EntityList* breps;
    public TransformStack* brepTransforms;
    public TransformStack* brepInvTransforms;
    public ScaleFactorList* brepScaleFactors;
    public ParentList* repItemToModelFileMap;
    public List<JalriLor.PRCRepItemM> repItemsM;
    public Dictionary<IntPtr, CADModel> brepToModelHolderMap;
    public UnitsProfile unitsProfile;
    public double maxOffAxisDistToAddNewPointInches;
    public int numPts;
    public ProjectionResultList* sortedExchangeResults;
    public CADModel cadModelHolder;
    public A3DRiBrepModelData* pModelData;
    public A3DTopoBrepDataData* pTopoBrepData;
    public void* pTopologyOwnersManager;
    public int brepIdx;
    public A3DTopoShellData* pShellData;
    public void* pFaceToUse;
    public bool reverseNormalsForFace = default;
    public A3DTopoFaceData* pFaceData;
    public string brepPath;
    public string topoBodyPath;
    public string connexPath;
    public string shellPath;
    public string facePath;
    public string loopPath;
    public string coEdgePath;
    public string edgePath;

    /// <summary>
    /// Native memory is released only when called from Dispose, since no finalizer is defined.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        // free unmanaged resources here
        if (disposing)
        {
            ReleaseResources();
        }
    }

    /// <summary>
    /// Destroys the results, frees their block and nulls the pointer, so a second Dispose call
    /// finds nothing to release.
    /// </summary>
    private unsafe void ReleaseResources()
    {
        if (sortedExchangeResults != null)
        {
            NativeModule.DestroyProjectionResults(sortedExchangeResults);
            NativeModule.delete(sortedExchangeResults, 24);
            sortedExchangeResults = null;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public class ProjectionResultsExtractor
{
    private ProjectionResultsExtractorCtx ctx;

    public ProjectionResultsExtractor(ProjectionResultsExtractorCtx ctx)
    {
        this.ctx = ctx;
    }
}
