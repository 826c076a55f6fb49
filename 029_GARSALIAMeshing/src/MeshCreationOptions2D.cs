/*
 * Holds settings for 2D mesh creation: voxel size, facet edge length, incident, tilt and spin
 * angles, stripe overlap and bad facet removal. Serialize writes the nine fields alphabetically,
 * and the protected constructor reads them in the same order with matching types. Set copies all
 * nine, so new, Default, the copy constructor and deserialization all give complete instances.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    [Blur("MeshCreationOptions2D")]
    public class MeshCreationOptions2D
        : IBlurSerializable
    {
        #region Non-blur Members
        /// <summary>
        /// Serialize writes this first and the reading constructor reads it first; Set copies it
        /// like every other field.
        /// </summary>
        public bool AutoSetVoxelSizeAndMaxEdgeLength;
        #endregion Non-blur Members
 
        public static MeshCreationOptions2D Default
            => (new MeshCreationOptions2D());

        public void Serialize(BlurSerializer s)
        {
            s.Write(AutoSetVoxelSizeAndMaxEdgeLength);
            s.Write(BadIncidentAngle);
            s.Write(ClippingPlaneOffset);
            s.Write(CriticalSpinAngle);
            s.Write(CriticalTiltAngle);
            s.Write(MaxFacetEdgeLength);
            s.Write(RemoveBadFacets);
            s.Write(StripeOverlap);
            s.Write(VoxelSize);
        }

        public double VoxelSize = 0.040;
        public double MaxFacetEdgeLength = 0.240;
        public double BadIncidentAngle = 75;
        /// <summary>
        /// Has no initializer, so it starts false in new instances and in Default.
        /// </summary>
        public bool RemoveBadFacets;
        public double ClippingPlaneOffset = 0.10;
        public int StripeOverlap = 6;
        public double CriticalTiltAngle = 40;
        public double CriticalSpinAngle = 5;


        /// <summary>
        /// Reads the bools, doubles and the int StripeOverlap in exactly the order Serialize wrote
        /// them; the field initializers run first and are then replaced.
        /// </summary>
        protected MeshCreationOptions2D(BlurSerializer s)
        {
            AutoSetVoxelSizeAndMaxEdgeLength = s.ReadBool();
            BadIncidentAngle = s.ReadDouble();
            ClippingPlaneOffset = s.ReadDouble();
            CriticalSpinAngle = s.ReadDouble();
            CriticalTiltAngle = s.ReadDouble();
            MaxFacetEdgeLength = s.ReadDouble();
            RemoveBadFacets = s.ReadBool();
            StripeOverlap = s.ReadInt();
            VoxelSize = s.ReadDouble();
        }

        public MeshCreationOptions2D()
        { }

        public MeshCreationOptions2D(MeshCreationOptions2D src)
            => Set(src);

        public void Set(MeshCreationOptions2D src)
        { 
            VoxelSize = src.VoxelSize;
            MaxFacetEdgeLength = src.MaxFacetEdgeLength;
            BadIncidentAngle = src.BadIncidentAngle;
            RemoveBadFacets = src.RemoveBadFacets;
            ClippingPlaneOffset = src.ClippingPlaneOffset;
            StripeOverlap = src.StripeOverlap;
            CriticalTiltAngle = src.CriticalTiltAngle;
            CriticalSpinAngle = src.CriticalSpinAngle;
            AutoSetVoxelSizeAndMaxEdgeLength = src.AutoSetVoxelSizeAndMaxEdgeLength;
        }
    }
}
