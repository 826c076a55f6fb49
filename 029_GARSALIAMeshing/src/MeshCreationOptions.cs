/*
 * Holds the hole filling, voxel size, clipping offset and neighbour reorganize settings for mesh
 * creation, with BlurSerializer support and copying. Serialize writes the five fields in
 * alphabetical order and the protected constructor reads them in that same order, reading
 * FillHoleKey as a long; the two lists must change together. Default returns a fresh instance each
 * time, so changing it affects no other caller.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    [Blur("MeshCreationOptions")]
    public class MeshCreationOptions
        : IBlurSerializable
    {
        public static MeshCreationOptions Default
            => (new MeshCreationOptions());

        #region IBlurSerializable Members
        public void Serialize(BlurSerializer s)
        {
            s.Write(ClippingPlaneOffset);
            s.Write(FillHoleKey);
            s.Write(MaxTryHoleSize);
            s.Write(ReorganizeNeighbors);
            s.Write(VoxelSize);
        }
        #endregion IBlurSerializable Members

        public long FillHoleKey = 1;
        public double MaxTryHoleSize = 0.300;
        public double VoxelSize = 0.070;
        public double ClippingPlaneOffset = 0.100;
        public int ReorganizeNeighbors = 3;

        protected MeshCreationOptions(BlurSerializer s)
        {
            ClippingPlaneOffset = s.ReadDouble();
            FillHoleKey = s.ReadLong();
            MaxTryHoleSize = s.ReadDouble();
            ReorganizeNeighbors = s.ReadInt();
            VoxelSize = s.ReadDouble();
        }

        public MeshCreationOptions()
        { }

        public MeshCreationOptions(MeshCreationOptions source)
            => Set(source);

        /// <summary>
        /// Copies all five fields from source; the copy constructor relies on this, and a null
        /// source throws NullReferenceException.
        /// </summary>
        public void Set(MeshCreationOptions source)
        {
            FillHoleKey = source.FillHoleKey;
            MaxTryHoleSize = source.MaxTryHoleSize;
            VoxelSize = source.VoxelSize;
            ClippingPlaneOffset = source.ClippingPlaneOffset;
            ReorganizeNeighbors = source.ReorganizeNeighbors;
        }
    }
}
