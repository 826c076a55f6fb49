using GARSALIA.Core;
using System;
using System.Collections.Generic;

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

	public PointProjectionResults()
	{
		Success = false;
		ErrorMessage = "";
		Results = new List<PointProjectionResult>();
		FaceLoopMap = new Dictionary<Tuple<CADModel, string>, List<List<NVector3>>>();
		PlaneModelIntersectResults = null;
	}
}
