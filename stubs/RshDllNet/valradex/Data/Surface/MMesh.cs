// Stand-in for RshDllNet: the kernel's mesh, kept over a polyhedron.
using RshDllNet;
using valradex.Point;
using valradex.Math;

namespace valradex.Data.Surface
{
    public class MMesh : Wrapper, IMMesh
    {
        private readonly IMGPolyhedron _polyhedron;

        public MMesh(IMGPolyhedron iPolyhedron) => _polyhedron = iPolyhedron;

        public IMGPolyhedron Convert() => new MGPolyhedron(_polyhedron);

        #region Kernel calls (no native kernel here)
        /// <summary>
        /// Every member from here to the end of the region throws from Kernel.Missing instead of
        /// working on a mesh, so counts, measures, selection, transforms and space-tree calls are
        /// all unavailable in this stub.
        /// </summary>
        public bool IsShallowCopy(Data.Surface.IMMesh iOther) => throw Kernel.Missing();
        public Data.Surface.IMMesh Clone() => throw Kernel.Missing();
        public void Translate(MGVectorT<double> iVector) => throw Kernel.Missing();
        public bool Transform(Math.Algebra.IMMatrix3x4 iMatrix) => throw Kernel.Missing();
        public void AddMesh(Data.Surface.IMMesh iMesh, bool iOrient = false, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public void AddMesh(IList<Data.Surface.IMMesh> iMeshes, bool iOrient = false, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public void FlipTriangleRotation(bool iUpdateCompressedNormal = true, bool iMarkScanningDirection = true) => throw Kernel.Missing();
        public void DeleteTriangles(uint[] iTriangles) => throw Kernel.Missing();
        public void UpdateNormals() => throw Kernel.Missing();
        public void SelectAllTriangles() => throw Kernel.Missing();
        public void SelectAllVertices() => throw Kernel.Missing();
        public void UnselectAllTriangles() => throw Kernel.Missing();
        public void UnselectAllVertices() => throw Kernel.Missing();
        public void CreateSpaceTree(Data.Surface.MMeshSpaceTreeWaitMode iWaitMode = (Data.Surface.MMeshSpaceTreeWaitMode)1) => throw Kernel.Missing();
        public void DeleteSpaceTree(Data.Surface.MMeshSpaceTreeWaitMode iWaitMode = (Data.Surface.MMeshSpaceTreeWaitMode)1) => throw Kernel.Missing();
        public bool HasSpaceTree(Data.Surface.MMeshSpaceTreeWaitMode iWaitMode = (Data.Surface.MMeshSpaceTreeWaitMode)1) => throw Kernel.Missing();
        public uint GetTriangleCount() => throw Kernel.Missing();
        public uint GetVertexCount() => throw Kernel.Missing();
        public bool IsEmpty() => throw Kernel.Missing();
        public uint CountSelectedTriangles() => throw Kernel.Missing();
        public uint CountSelectedVertices() => throw Kernel.Missing();
        public double ComputeVolume() => throw Kernel.Missing();
        public double ComputeSurface() => throw Kernel.Missing();
        public double ComputeMaxDimension() => throw Kernel.Missing();
        public double ComputeAverageEdgeLength(bool iFreeEdges = false) => throw Kernel.Missing();
        public MGVectorT<double> ComputeAverageNormal() => throw Kernel.Missing();
        public MGPointT<double> ComputeCentroid() => throw Kernel.Missing();
        public bool IsClosed() => throw Kernel.Missing();
        public uint CountPieces(bool iForceUpdate = false) => throw Kernel.Missing();
        public Data.Surface.MMeshExitCodeManifold IsManifold() => throw Kernel.Missing();
        #endregion
    }
}
