using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.CAD;

/// <summary>
/// Starts as a failure with an empty message, empty lists and no intersection bundle.
/// </summary>
public class PointProjectionResults
{
	public bool Success { get; set; }

	public string ErrorMessage { get; set; }

	public List<PointProjectionResult> Results { get; set; }

	/// <summary>
	/// Keyed by model and a string, holding lists of point loops.
	/// </summary>
	public Dictionary<Tuple<CADModel, string>, List<List<NVector3>>> FaceLoopMap { get; set; }

	public PlaneModelIntersectBundle PlaneModelIntersectResults { get; set; }

	/// <summary>
	/// The projected point of each result, in point order; invalid where a point was not projected.
	/// </summary>
	public List<NVector3> Points => Results.Select(r => r.Distance > 0 ? r.ProjPoint : NVector3.Invalid).ToList();

	/// <summary>
	/// The outward surface direction at each projected point, in point order.
	/// </summary>
	public List<NVector3> OutwardDirections => Results.Select(r => r.ProjNormal).ToList();

	/// <summary>
	/// The CAD feature path of the projection closest to its point, or null when nothing was projected.
	/// </summary>
	public string CADFeaturePathContainingClosestPoint => Results.Where(r => r.Distance > 0).OrderBy(r => r.Distance).Select(r => r.FeatPath).FirstOrDefault();

	public PointProjectionResults()
	{
		Success = false;
		ErrorMessage = "";
		Results = new List<PointProjectionResult>();
		FaceLoopMap = new Dictionary<Tuple<CADModel, string>, List<List<NVector3>>>();
		PlaneModelIntersectResults = null;
	}
}
