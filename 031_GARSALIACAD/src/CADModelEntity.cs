namespace GARSALIA.CAD
{
    // This class stores the reference to a CAD model and the Entity within the model. This class is NOT serializable.
    // This is meant to be an internal representation of where a CAD Entity is stored. Note that the LibInterop.CADEntity struct
    // is the unmanaged code version of this entity object.
    public class CADModelEntity
    {
        // This is the reference to the CAD Model associated with this entity.
        public CADModel Owner { get; protected set; }

        // This is the entity path in a string form. This may be null for a newly created model.
        public string EntityPath { get; protected set; }

        /// <summary> Enum used to identify the Feature type. </summary>
        public enum EntityType
        {
            // Unknown
            Invalid,

            // A face, from one of the B-Rep models. This could be from an STP (step) type file or even an embedded Inventor model.
            Face,

            // An edge, from one of the B-Rep models. Mainly used with XGO imports.
            Edge,

            // A polygonally bounded face, used for XGO imports.
            PolyBrep,
            CADCurve,
            CADEdge,
            Cylinder,
            ExtrudedEntity,
            Facet,
            Mesh,
            Plane,
            RevolvedEntity,
            Sphere,
            Surface,
            Curve = Edge,
            Feature = Face
        }

        // This will be what type of entity this is. 
        public EntityType TypeOfEntity { get; protected set; }

        // These are the extract results if this entity was extracted using a call to GeometryExtract
        // Some calls to geometry extract wouldn't require the user to do this (like GetEdgePoint)
        public CADGeometryExtractResults ExtractResults { get; set; }

        // This is for internal use only otherwise. This creates a new instance. This is useful for adapters for unmanaged code
        public CADModelEntity(CADModel owner, string entityPath, EntityType typeOfEntity, CADGeometryExtractResults extractResults = null)
        {
            // No validation: any argument may be null, and EntityPath may be null for a new model.
            Owner = owner;
            EntityPath = entityPath;
            TypeOfEntity = typeOfEntity;
            ExtractResults = extractResults;
        }

        /// <summary> Compares if other entity object is the same. </summary>
        public bool IsSameEntity(CADModelEntity otherEntityObj)
        {
            // Owner check
            if (!ReferenceEquals(Owner, otherEntityObj.Owner))
            {
                return false;
            }

            // Entity path check
            if (EntityPath == null && otherEntityObj.EntityPath != null)
            {
                return false;
            }
            if (otherEntityObj.EntityPath == null && EntityPath != null)
            {
                return false;
            }
            // Both are null...
            if (EntityPath == null && otherEntityObj.EntityPath == null)
            {
                // Two null paths on the same owner are treated as the same entity.
                return true;
            }
            // Are the strings equal
            if (string.Compare(EntityPath, otherEntityObj.EntityPath, true) != 0)
            {
                return false;
            }
            return true;
        }
    }
}
