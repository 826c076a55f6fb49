using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.CAD
{
    /// <summary> These are the results returned from a SelectGeometry. These results can change depending on which
    /// version of SelectGeometry is called. </summary>
    public class CADGeometryExtractResults
    {
        /// <summary> CAD Model of the selected geometry </summary>
        public CADModel Model { get; set; }

        /// <summary> Entity path of the entity </summary>
        public string EntityPath { get; set; }

        // Point and normal results
        /////////////////////////

        // Did we get a point and a normal for PointResults? Don't trust the value if this is false.
        public bool GotPointAndNormal { get; set; }

        /// <summary> Point on the geometry at the picked spot. Only valid if GotPoint == true </summary>
        public NVector3 SelectionPoint { get; set; }

        /// <summary> Normal vector for the selected geometry. Only valid for GotPointAndNormal == true. </summary>
        public NVector3 SelectionNormal { get; set; }

        // METHODS

        public CADGeometryExtractResults()
        {
            GotPointAndNormal = false;
            // The normal defaults to +Z, but it is meaningful only when GotPointAndNormal is true.
            SelectionNormal = new NVector3(0.0, 0.0, 1.0);
            GotGeometry = false;
            // An empty path, not null, so callers can use the string without a null check.
            EntityPath = "";
        }

        // Geometry results
        /////////////////////////

        // Did we get geometry? Don't trust the value if this is false.
        public bool GotGeometry { get; set; }

        /// <summary> Geometry that is returned. Note that there might be no results. Only valid GotGeometry == true</summary>
        public GeometryBase SelectionGeometry { get; set; }

        /// <summary> The graphical mesh associated with the face. Note this isn't normally as accurate as it could be
        /// This may or may not be valid depending on the call that was done </summary>
        public NMesh FaceMesh { get; set; }

        /// <summary> Some implementations store user data of a certain type as part of the extract results.
        /// This can be used to store that data.</summary>
        public object UserData { get; set; }
    }
}
