using System;
using valradex;
using valradex.Data.Surface;

namespace belleLix.Algo.Fusion.StitchMeshes
{
	/// <summary>
	/// Stitch options. Both meshes are passed in InOut and changed in place.
	/// </summary>
	public class Input
	{
		/// <summary>
		/// The default of -1 is at or below 0, so the search is exhaustive unless a positive
		/// tolerance is given; a positive value trades completeness for speed.
		/// </summary>
		public double ToleranceDistance = -1;  ///< Exhaustive search for closest triangles would be too costly (# of triangles very high in both meshes) => only search for close triangles in between tolerance distance (the sooner you find a to be close triangle on the other mesh, the sooner you stop). If ToleranceDistance<=0 => full exhaustive search for closest triangles.
		public bool ModifySewingZone; ///< If true, method will also modify points in sewing triangles (ie.: there might be points that might disapear in sewing zone that might overlap one another).
		/// <summary>
		/// Has effect only when ModifySewingZone is also true.
		/// </summary>
		public bool ReorganizeSewingZone; ///< If true, sewing triangles will have canonical sides (only valid if ModifySewingZone and if no degenerate triangles found during process).
		public bool MeanOverlappingSurface;   ///< If true, overlapping areas will end up being created by "averaging" positions of the 2 overlapping meshes. Otherwise, they will be projected (both ways) toward their closest positions.
		public bool KeepTriangleOrientation;  ///< Keep normals orientation when stitching meshes if true.
		public ProgressDelegate ProgressBar;  ///< Progress delegate.
	}

	public class InOut
	{
		public IMMesh BaseMesh;   ///< Base mesh, overlapping mesh will be stitched on it.
		public IMMesh OverlappingMesh;    ///< Overlapping mesh, will be added to base mesh.
	}
}
