/*
 * Adapts a voxel cloud to the CloudDataBase contract by forwarding the point, direction and
 * removal calls to one held cloud. Most of these calls run inside a GarsaliaInterlocker scope on
 * the inherited _token, so changes and reads of the cloud do not overlap. Values passed to AddData
 * are dropped, and the point count reported is the cloud's voxel count. Instances can be read back
 * through the deserializing constructor, but Serialize always throws.
 */
using GARSALIA.Core;
using System;
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute("CloudDataVoxel")]
	[Obsolete]
	public class CloudDataVoxel: CloudDataBase
	{
		/// <summary>
		/// The cloud every member reads or changes; the constructors set it, and a clone gets its
		/// own copy.
		/// </summary>
		NVoxelCloud cloud;

		public override void Serialize(BlurSerializer s)
		{
			// Writing is refused outright, so this type is only ever produced by reading or by the
			// public constructors.
			throw new InvalidOperationException();
		}

		protected CloudDataVoxel(BlurSerializer s)
		{
			// The stream holds the voxel cloud as this type's only object.
			cloud = (NVoxelCloud)s.ReadObject();
		}

		public override CloudDataBase MakeClone()
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				// The voxel-size constructor makes an empty cloud, and the initializer then
				// replaces it with a clone of this one; holding the lock keeps the source from
				// changing mid-copy.
				return new CloudDataVoxel(cloud.VoxelSize) { cloud = cloud.MakeClone() };
			}
		}

		public CloudDataVoxel(double voxSize)
		{
			cloud = new NVoxelCloud(voxSize);
		}

		public CloudDataVoxel(NVoxelCloud voxToSwapIn)
		{
			// Keeps the caller's cloud itself rather than a copy, so changes made through either
			// reference show in both.
			cloud = voxToSwapIn;
		}

		public double VoxelSize { get { return cloud.VoxelSize; } }

		public void AddVoxelCloud(NVoxelCloud source)
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				cloud.AddPoints(source);
			}
		}

		public override void AddData(IEnumerable<NVector3> pts, IEnumerable<NPointFloat> probingDirections, IEnumerable<double> values)
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				// Only points and probing directions reach the cloud; the values argument is
				// ignored.
				cloud.AddData(pts,probingDirections);
			}
		}
		public override void Clear()
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				cloud.Clear();
			}
		}

		public override ulong RemovePoints(List<ulong> indicesToRemove)
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return cloud.RemovePoints(indicesToRemove);
			}
		}

		public override ulong RemovePoints(NVoxelCloud deletionMask, NTransform cloudToDeletionMask = null)
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return cloud.RemovePoints(deletionMask, cloudToDeletionMask);
			}
		}

		public override List<NVector3> GetPointsByIndex(IEnumerable<ulong> indices)
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return cloud.GetPointsByIndex(indices);
			}
		}
		public override ulong ComputePointCount()
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return cloud.GetVoxelCount();
			}
		}
		public override NVector3 GetAverageScanDirection()
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return cloud.GetAverageScanDirection();
			}
		}
		public override List<NVector3> GetAllPoints()
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return cloud.GetAllPoints();
			}
		}
		public override List<(NVector3, NPointFloat)> GetPointsInBoundingBox(BoundingBox bounds)
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return (cloud.GetPointsInBoundingBox(bounds));
			}
		}

		public override List<NPointFloat> GetAllScanDirections()
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				// Scan directions here are the cloud's probing directions, as stored by AddData.
				return cloud.GetAllProbingDirections();
			}
		}

		public override List<NPointFloat> GetScanDirectionsByIndex(IEnumerable<ulong> indices)
		{
			using (new GarsaliaInterlocker(ref _token))
			{
				return cloud.GetDirectionsByIndex(indices);
			}
		}

		public override void EnableRegionalValues()
		{
			// AddData drops values, so a voxel cloud holds none to enable: its points stay without values, as added.
		}
	}
}
