/*
 * Declares the result codes, processing flags and per-point result record used by CAD analysis,
 * plus the interface for projecting points onto CAD models or edges and for building a new model
 * from faces.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GARSALIA.CAD;

public enum CADAnalysisErrorCode
{
	None = 0,
	InvalidArgs = 1,
	MixedUnits = 2,
	FailedToCreateCADModelFromFaces = 3,
	FailedToLoadNewCADModel = 4,
	/// <summary>
	/// These aliases reuse the values of earlier members, so SUCCESS equals None and a switch
	/// cannot list both as separate case labels.
	/// </summary>
	SUCCESS = None,
	CannotLoadExtractedModel = FailedToLoadNewCADModel,
	ModelsHaveDifferentUnits = MixedUnits
}

[Flags]
public enum ProcessingFlags : byte
{
	None = 0,
	Faces = 1,
	Edges = 2,
	/// <summary>
	/// FacesAndEdges equals Faces | Edges (1 | 2), so testing either bit on it succeeds;
	/// ParseTolerance takes the next free bit, 4.
	/// </summary>
	FacesAndEdges = 3,
	ParseTolerance = 4
}

public struct PointProjectionResult
{
	public NVector3 ProjPoint;
	public NVector3 ProjNormal;
	public bool IsEdge;
	public CADModel Model;
	public string FeatPath;
	/// <summary>
	/// From the point to ProjPoint; zero or less when the point was not projected.
	/// </summary>
	public double Distance;
}

public interface ICADAnalysis
{
	double GeomExtractMaxTolInches { get; set; }

	bool MatchFaceDirectionForProjection { get; set; }

	/// <summary>
	/// True when the projections carry no CAD objects (model, feature path) with their points.
	/// </summary>
	bool WillReturnNullObjectsFromProjectClosestPointOnCAD { get; }

	/// <summary>
	/// The cancel token defaults to none, so callers may omit it.
	/// </summary>
	PointProjectionResults ProjectPointsToCADModels(IEnumerable<CADModel> cadModels, Plane intersectPlane, List<NVector3> pts, List<NVector3f> dirsPartToInst, UnitsProfile ptsUnits, int numThreads, CancellationToken cancelToken = default(CancellationToken));

	PointProjectionResults ProjectPointsToCADEdges(Dictionary<CADModel, HashSet<string>> edgePathsDict, List<NVector3> pts, UnitsProfile unitsProfile, CancellationToken cancelToken);

	void PrepareCADModelsForAnalysis(IEnumerable<CADModel> cadModels, CancellationToken cancelToken);

	CADModel CreateCADModelFromFaces(IEnumerable<CADModelEntity> sourceFaces, out CADAnalysisErrorCode errCode);
}
