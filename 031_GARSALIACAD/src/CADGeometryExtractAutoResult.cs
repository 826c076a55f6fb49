using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.CAD
{
    // This is the return value from CADAnalysis.AutoGeometryExtract. It
    // just contains a the results as a geometry object and the associated mesh for that geometry.
    // The mesh might be the same object as a mesh that was returned from some other call.
    public class CADGeometryExtractAutoResult
    {
        // Geometry that was selected. It might be a face, plane, some type of 3D object or could be something esoteric like a labelPoint
        public GeometryBase Geometry { get; private set; }

        // This is an NMesh for graphical display and could be of any quality as specified by the caller. Its intent is for graphical display only,
        public NMesh GraphicalMesh { get; private set; }

        /// <summary> Entity path of the entity </summary>
        public string EntityPath { get; private set; }

        // Constructor
        public CADGeometryExtractAutoResult(GeometryBase geometry, NMesh graphicalMesh, string entityPath)
        {
            // References are stored as given, so the mesh may be shared with other results.
            Geometry = geometry;
            GraphicalMesh = graphicalMesh;
            EntityPath = entityPath;
        }
    }
}
