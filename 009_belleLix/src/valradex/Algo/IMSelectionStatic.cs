/*
 * Declares mesh selection edits driven by arrays of triangle indices, plus set operations that
 * combine such index arrays.
 */
using valradex.Data.Surface;
using NativeType = System.UInt32;

namespace valradex.Algo
{
    public interface IMSelectionStatic
    {
        void SelectTriangles(IMMesh ioMesh, NativeType[] iTriangleIndices);

        void SelectVerticesOfTriangles(IMMesh ioMesh, NativeType[] iTriangleIndices);

        void UnselectTriangles(IMMesh ioMesh, NativeType[] iTriangleIndices);

        void SelectTrianglesAndTheirVertices(IMMesh ioMesh, NativeType[] iTriangleIndices);

        /// <summary>
        /// Both operands are passed by ref, so an implementation can reorder or replace the
        /// caller's arrays as well as return a result.
        /// </summary>
        NativeType[] Intersection(ref NativeType[] ioA, ref NativeType[] ioB);

        NativeType[] Union(ref NativeType[] ioA, ref NativeType[] ioB);

        NativeType[] Difference(ref NativeType[] ioA, ref NativeType[] ioB);

        NativeType[] SymmetricDifference(ref NativeType[] ioA, ref NativeType[] ioB);

        NativeType[] Complement(IMMesh iMesh, ref NativeType[] ioTriangleIndices);

    }
}
