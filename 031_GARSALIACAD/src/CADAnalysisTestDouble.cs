using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.CAD
{
    // This is a test analysis class that is primarily meant to be used by the GARSALIA.GDT unit test library. 
    class CADAnalysisTestDouble : ICADAnalysis
    {
        // This is a test double, it doesn't do anything
        public double GeomExtractMaxTolInches { get; set; }

        // This is a test double, it doesn't do anything
        public bool MatchFaceDirectionForProjection { get; set; }

        // Its projections are empty, so they carry no CAD objects
        public bool WillReturnNullObjectsFromProjectClosestPointOnCAD => true;

        // This is a test double, it doesn't do anything
        public PointProjectionResults ProjectPointsToCADModels(IEnumerable<CADModel> cadModels, Plane intersectPlane, List<NVector3> pts, List<NVector3f> dirsPartToInst, UnitsProfile ptsUnits, int numThreads, CancellationToken cancelToken = new CancellationToken())
        {
            // Callers always get an empty, non-null result, so tests can read it without a null
            // check.
            return new PointProjectionResults();
        }

        // This is a test double, it doesn't do anything
        public PointProjectionResults ProjectPointsToCADEdges(Dictionary<CADModel, HashSet<string>> edgePathsDict, List<NVector3> pts, UnitsProfile unitsProfile, CancellationToken cancelToken)
        {
            // Always returns an empty result regardless of the edge paths or points passed in.
            return new PointProjectionResults();
        }

        // This is a test double, it doesn't do anything
        public void PrepareCADModelsForAnalysis(IEnumerable<CADModel> cadModels, CancellationToken cancelToken)
        {
        }

        // This is a test double, it doesn't do anything
        public CADModel CreateCADModelFromFaces(IEnumerable<CADModelEntity> sourceFaces, out CADAnalysisErrorCode errCode)
        {
            // Reports no error yet returns a null model, so callers under test must handle a null
            // model with a success code.
            errCode = CADAnalysisErrorCode.None;
            return null;
        }
    }
}
