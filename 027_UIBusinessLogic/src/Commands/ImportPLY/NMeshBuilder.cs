/*
 * Builds an NMesh from a parsed PLY file that has at least one face, passing vertex positions,
 * optional per-vertex colors and normals, and flattened face indices to NMesh.NewMeshFromData. A
 * null result from that call is reported as a PlyParseException.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Importers.Ply;

namespace UI.BusinessLogic.Commands.ImportPLY
{
    public static class NMeshBuilder
    {
        public static bool CanBuild(ParsedPlyFile plyFile, out NMesh mesh)
        {
            mesh = null;
            if (!plyFile.Faces.Any())
            {
                return false;
            }

            mesh = Build(plyFile);
            return true;
        }

        private static NMesh Build(ParsedPlyFile plyFile)
        {
            var vertices = plyFile.Vertices.Select(v => v.Vector).ToList();
            // Invalid normals and empty colors are dropped; a list that no longer matches the
            // vertex list is left empty before NMesh.NewMeshFromData receives it.
            var normals = plyFile.Vertices.Select(v => v.Normal)
                                         .Where(normal => normal.IsValid())
                                         .ToList();
            var colors = plyFile.Vertices.Select(v => v.Color)
                                         .Where(c => c != Color.Empty)
                                         .ToList();
            // For example, 4 vertices where one normal is invalid give 3 normals, so the mesh is
            // built with no normals at all.
            if (normals.Count != vertices.Count)
            {
                normals.Clear();
            }
            if (colors.Count != vertices.Count)
            {
                colors.Clear();
            }
            var indices = new List<int>();
            foreach (var plyFace in plyFile.Faces)
            {
                // Faces are appended in file order, and each one contributes the values that
                // GetVertexCountAndIndices returns.
                indices.AddRange(plyFace.GetVertexCountAndIndices());
            }
            var mesh = NMesh.NewMeshFromData(vertices, colors, normals, indices);
            if (mesh == null)
            {
                throw new PlyParseException();
            }
            return mesh;
        }
    }
}
