/*
 * Declares the disposable mesh wrapper contract along with the enumerations it uses and several
 * polyhedron-related enumerations. IMMesh extends IWrapper and IDisposable. It groups copying,
 * transformation, merging, selection, space-tree handling, counts and measurements. Its space-tree
 * members take MMeshSpaceTreeWaitMode, and IsManifold answers with MMeshExitCodeManifold rather
 * than a bool.
 */
using System;
using System.Collections.Generic;

namespace valradex.Data.Surface
{
	#region "Types publics"

	/**
	 * Mesh wrapper.
	 */
	public interface IMMesh : IWrapper, IDisposable
	{
		IMGPolyhedron Convert();
		bool IsShallowCopy(IMMesh iOther);
		IMMesh Clone();
		void Translate(valradex.Math.MGVectorT<double> iVector);
		bool Transform(valradex.Math.Algebra.IMMatrix3x4 iMatrix);
		/// <summary>
		/// Both AddMesh overloads default iOrient to false and iThermo to null, so a caller may
		/// pass only the meshes.
		/// </summary>
		void AddMesh(IMMesh iMesh, bool iOrient = false, ProgressDelegate iThermo = null);
		void AddMesh(IList<IMMesh> iMeshes, bool iOrient = false, ProgressDelegate iThermo = null);
		void FlipTriangleRotation(bool iUpdateCompressedNormal = true, bool iMarkScanningDirection = true);
		void DeleteTriangles(uint[] iTriangles);
		void UpdateNormals();
		void SelectAllTriangles();
		void SelectAllVertices();
		void UnselectAllTriangles();
		void UnselectAllVertices();
		/// <summary>
		/// All three space-tree members default to MMeshSpaceTreeWaitMode.Wait, so NoWait or
		/// AbortAndWait must be passed explicitly.
		/// </summary>
		void CreateSpaceTree(MMeshSpaceTreeWaitMode iWaitMode = MMeshSpaceTreeWaitMode.Wait);
		void DeleteSpaceTree(MMeshSpaceTreeWaitMode iWaitMode = MMeshSpaceTreeWaitMode.Wait);
		bool HasSpaceTree(MMeshSpaceTreeWaitMode iWaitMode = MMeshSpaceTreeWaitMode.Wait);
		uint GetTriangleCount();
		uint GetVertexCount();
		bool IsEmpty();
		uint CountSelectedTriangles();
		uint CountSelectedVertices();
		double ComputeVolume();
		double ComputeSurface();
		double ComputeMaxDimension();
		double ComputeAverageEdgeLength(bool iFreeEdges = false);
		valradex.Math.MGVectorT<double> ComputeAverageNormal();
		valradex.Point.MGPointT<double> ComputeCentroid();
		bool IsClosed();
		uint CountPieces(bool iForceUpdate = false);
		MMeshExitCodeManifold IsManifold();
	}

	public enum MContourExtractionOptions : int
	{
		NoOptions = 0,
		SeparateAutocrossingContour = 1,
		MergeToGetLongestExternalContour = 2
	}

	public enum MGPolyhedronExitCodeManifold : int
	{
		Ok = 0,
		PolyNonManifold = 1,
		FailedToTestSelfIntersection = 2,
		ExceptionOccurred = 3
	}

	public enum MGPolyhedronOperation : int
	{
		Delete = 0,
		Create = 1,
		ReturnPointerOnly = 2
	}

	public enum MGPolyhedronOptimStructState : int
	{
		NotPresent = 0,
		Requested = 1,
		Ready = 2
	}

	public enum MGPolyhedronRemeshRefineFreeBorderPolicy : int
	{
		DontChangeFreeEdges = 0,
		RefineFreeEdges = 1,
		ExtendFreeEdges = 2
	}

	public enum MGPolyhedronWaitMode : int
	{
		NoWait = 0,
		Wait = 1,
		AbortAndWait = 2
	}

	/// <summary>
	/// ExceptionOccurred is 2 here but 3 in MGPolyhedronExitCodeManifold, which has an extra
	/// FailedToTestSelfIntersection value, so values must not be cast between the two enums.
	/// </summary>
	public enum MMeshExitCodeManifold : int
	{
		Ok = 0,
		MeshNonManifold = 1,
		ExceptionOccurred = 2
	}

	public enum MMeshSpaceTreeWaitMode : int
	{
		NoWait = 0,
		Wait = 1,
		AbortAndWait = 2
	}

	/// <summary>
	/// Values start at 1, so default(MSelTriBoxEnum) is 0 and matches no named member;
	/// SELECT_CROSSING_AND_INSIDE equals SELECT_STRICLTY_INSIDE | SELECT_ONLY_CROSSING, that is 1 |
	/// 2 = 3.
	/// </summary>
	public enum MSelTriBoxEnum : int
	{
		SELECT_STRICLTY_INSIDE = 1,
		SELECT_ONLY_CROSSING = 2,
		SELECT_CROSSING_AND_INSIDE = 3
	}

	#endregion
}
