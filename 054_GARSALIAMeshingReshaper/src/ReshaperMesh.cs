// ReshaperMesh.cs - Minimal class to convert GARSALIA.NMesh to STL file

using System;
using System.Threading;

using GARSALIA.Core;
using GARSALIA.Reshaper.Common;

using valradex;
using valradex.Data.Surface;
using valradex.Math;

namespace GARSALIA.Meshing.Reshaper
{
    /// <summary>
    /// Converts an NMesh into a binary STL file through a native polyhedron. Dispose and the
    /// finalizer only suppress finalization.
    /// </summary>
    internal class ReshaperMesh : NValueMesh, IDisposable
    {
        /// <summary>
        /// Moves the mesh by the inverse of exportFrame, scales it about the origin by scale, and
        /// saves it. The method returns false only when conversion gives null. Otherwise it returns
        /// true, and exceptions from the later steps reach the caller.
        /// </summary>
        public static bool ConvertMeshToStl(NMesh inputMesh, string stlPath, double scale, NTransform exportFrame)
        {
            var result = false;
            var poly = Operations.ConvertNMeshToPoly(inputMesh, new CancellationToken());
            if(poly is null)
                return result;
     
            {
                // re-arrange coordinate frame
                // move the mesh from the origin coordinate system to the target coordinate system..
                //    as such we must inverse the matrix!
                valradex.Math.Algebra.IMMatrix3x4 matrix = new valradex.Math.Algebra.MMatrix3x4();
                {
                    exportFrame.Invert();
                    // The inverted frame's translation and axis-angle rotation are rebuilt as a
                    // 3x4 library matrix.
                    var translation = exportFrame.GetTranslation();
                    exportFrame.GetRotation(out var axis, out var angle);
                    var axisR = new MGVectorT<double> { X = axis.x, Y = axis.y, Z = axis.z };
                    var rot = new valradex.Math.Algebra.MMatrix3x3();
                    {
                        rot.InitRot(axisR, angle, 1);
                        matrix.SetRotationMatrix(rot);
                    }

                    var trans = new MGVectorT<double>(translation.x, translation.y, translation.z);
                    matrix.SetTranslationVector(trans);
                }

                // The frame change comes before scaling, so the translation is scaled as well. For
                // example, a 10 mm offset with a scale of 1/25.4 ends up as about 0.394.
                poly.Transform(matrix);

                // re-scale
                {
                    var scale_mat = new valradex.Math.Algebra.MMatrix3x4();
                    scale_mat.InitScale(new valradex.Point.MGPointT<double>(0.0, 0.0, 0.0), scale);
                    poly.Transform(scale_mat);
                }

                // Normals are recomputed after both transforms so the STL normals match the moved
                // and scaled triangles.
                poly.UpdateCompressedNormal(7);
                poly.SaveStlBin(stlPath, null);                
            }
            
            return true;

           
        }

        private void InnerDispose() => GC.SuppressFinalize(this);

        public void Dispose() => InnerDispose();

        ~ReshaperMesh() => InnerDispose();
    }
}
