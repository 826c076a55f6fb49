using GARSALIA.Core;
using GARSALIA.Core.Octrees;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Octree that keeps at most one point per voxel of edge <see cref="Octree.VoxelSize"/>: a point landing in a voxel that
    /// already holds one is dropped with its attributes.
    /// </summary>
    [Blur("VoxelOctree")]
    public class VoxelOctree : Octree
    {
        public VoxelOctree(double voxelSize) : base(voxelSize)
        {
        }

        public VoxelOctree(VoxelOctree other) : base(other)
        {
        }

        protected VoxelOctree(BlurSerializer s) : base(s)
        {
        }

        public override void AddData(CloudData data)
        {
            int start = PointCount;
            base.AddData(data);
            Thin(start);
        }

        public override void AddData(int count, Memory<NVector3> points, Memory<NVector3f> directions, Memory<double> errors,
            HashSet<int> boundaryIndices, Memory<byte> intensities, Memory<byte> qualities)
        {
            int start = PointCount;
            base.AddData(count, points, directions, errors, boundaryIndices, intensities, qualities);
            Thin(start);
        }

        public override void AddChunk(int count, IList<NVector3> points, bool singleDirection, IList<NVector3f> directions,
            IList<byte> intensities, IList<byte> qualities, ICollection<int> boundaries)
        {
            int start = PointCount;
            base.AddChunk(count, points, singleDirection, directions, intensities, qualities, boundaries);
            Thin(start);
        }

        /// <summary>Removes the points added from <paramref name="start"/> on whose voxel is already taken.</summary>
        private void Thin(int start)
        {
            var taken = new HashSet<(long X, long Y, long Z)>();
            var drop = new List<int>();
            for (int i = 0; i < PointCount; i++)
            {
                if (!taken.Add(GetKey(_points[i])) && i >= start)
                    drop.Add(i);
            }
            if (drop.Count > 0)
                RemoveIndices(drop);
        }
    }
}
