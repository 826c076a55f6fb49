/*
 * Holds a point cloud's data object together with two scaling transforms that place it, and bumps
 * a revision counter and clears callout caches whenever the data or either transform is replaced
 * through its property. Constructors pick point, scan-line or voxel data, or wrap a given data
 * object. Cloning copies the data and both transforms. Colorizing and regional-value queries
 * forward to the data object, while delta vectors and axis usage come from the attached computable
 * when it implements IComputeRegionalValuesOutput. Instances can be read from a stream, but
 * Serialize always throws.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Extensions;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute("CloudToy")]
	[Obsolete]
	public class CloudToy : PhysicalToy, IRegionalValues, IExportablePoints, IToyWithToleranceDeviation, IHaveColorizableData
	{
		// holds/manages the toplevel cloud object
		// the cloud object is basically a managed
		// collection of points and point data

		NScalingTransform cloudBaseToWorld = null;
		NScalingTransform wedgedCloudToCloudBase = null;

		DateTime? timeStamp;

		/// <summary>
		/// Starts as scan-line data; constructors and deserialization replace it.
		/// </summary>
		CloudDataBase cloudData = new CloudDataScanLines();

		public override string DescriptiveName { get { return Strings.Point_Cloud; } }

		public NScalingTransform CloudBaseToWorld
		{
			get { return cloudBaseToWorld; }
			set { cloudBaseToWorld = value; MarkRevision(); }
		}

		public NScalingTransform WedgedCloudToCloudBase
		{
			get { return wedgedCloudToCloudBase; }
			set { wedgedCloudToCloudBase = value; MarkRevision(); }
		}

		public DateTime? TimeStamp
		{
			get { return timeStamp; }
			set
			{
				// Unlike the transforms and the data, changing the time stamp does not call
				// MarkRevision.
				timeStamp = value;
			}
		}

		/// <summary>
		/// Incremented atomically by MarkRevision; deserialization overwrites it with the stored
		/// level.
		/// </summary>
		long _revisionLevel = 1;

		public CloudDataBase CloudData
		{
			get
			{
				return cloudData;
			}
			set
			{
				cloudData = value;
				MarkRevision();
			}
		}

		protected CloudToy(BlurSerializer s) : base(s)
		{
			{
				// The read order (revision, world transform, data, time stamp, wedge transform)
				// must match the order the fields sit in the stream.
				_revisionLevel = s.ReadLong();
				cloudBaseToWorld = (NScalingTransform)s.ReadObject();
				cloudData = (CloudDataBase)s.ReadObject();
				timeStamp = s.ReadNullable<DateTime>();
				wedgedCloudToCloudBase = (NScalingTransform)s.ReadObject();
			}
		}

		public override void Serialize(BlurSerializer s)
		{
			throw new InvalidOperationException();
		}

		public CloudToy MakeClone()
		{
			// The data is cloned and each non-null transform is copied through its copy
			// constructor, so the clone shares no transform or data object; null transforms stay
			// null.
			var c = new CloudToy(this.CloudData.MakeClone());
			c.TimeStamp = TimeStamp;
			if (CloudBaseToWorld != null)
			{
				c.CloudBaseToWorld = new NScalingTransform(CloudBaseToWorld);
			}
			if (WedgedCloudToCloudBase != null)
			{
				c.WedgedCloudToCloudBase = new NScalingTransform(WedgedCloudToCloudBase);
			}
			return c;
		}

		public List<NVector3> GetAllPointsInCloudFrame()
		{
			return CloudData.GetAllPoints();
		}
		public List<NPointFloat> GetAllScanDirectionsInCloudFrame()
		{
			return CloudData.GetAllScanDirections();
		}
		public CloudDataVoxel GetVoxelCloud()
		{
			return this.CloudData as CloudDataVoxel;
		}

		public CloudToy(CloudDataType dataType)
		{
			CloudBaseToWorld = null;
			// The setter above already called MarkRevision, so the level is reset here; the
			// CloudData assignment below raises it again, e.g. 1 becomes 2, then 0, then 1 for a
			// known data type.
			_revisionLevel = 0;

			switch (dataType)
			{
				case CloudDataType.PointData:
					CloudData = new CloudDataPoints();
					break;
				case CloudDataType.ScanLineData:
					CloudData = new CloudDataScanLines();
					break;
				case CloudDataType.VoxelData:
					// Voxel clouds made this way always use a voxel size of 0.1.
					CloudData = new CloudDataVoxel(0.1);
					break;
				// An unknown type keeps the initial scan-line data and leaves the revision at 0.
				default:
					break;
			}
		}

		public CloudToy(CloudDataBase sourceCloud)
		{
			CloudBaseToWorld = null;
			CloudData = sourceCloud;
			// Reset after both setters have bumped the level, so a wrapped cloud starts at
			// revision 0.
			_revisionLevel = 0;
		}

		public CloudToy(CloudToy source)
		{
			this.Set(source);
		}

		public override void SetPhysicalProperties(PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
			if (source is CloudToy cloud)
			{
				// Each property assignment marks a revision; a null transform or null data on the
				// source stays null here.
				this.CloudBaseToWorld = cloud.CloudBaseToWorld?.MakeCopy();
				this.WedgedCloudToCloudBase = cloud.WedgedCloudToCloudBase?.MakeCopy();
				this.CloudData = cloud.CloudData?.MakeClone();
			}
		}
		public CloudBundle GetCloudBundle(bool onlyScanPasses=true)
		{
			// By default a bundle is found only two levels up, through an InputBucket parent;
			// passing false also accepts a bundle as the direct parent, and any other layout gives
			// null.
			var parent = GetParent();
			if (onlyScanPasses == false)
			{
				if (parent is CloudBundle cloudBundle)
				{
					return cloudBundle;
				}
			}
			return (parent as InputBucket)?.GetParent() as CloudBundle;
		}

		public List<double> GetAllValuesToColorize()
		{
			var values = CloudData.GetAllValues();
			if (values == null)
				return null;
			// NaN values are left out, so the returned list can be shorter than the point count;
			// null data values give null.
			return values.Where(v => !double.IsNaN(v)).ToList();
		}

		#region IRegionalValue
		public bool CanHaveRegionalValues()
		{
			return this.CloudData.CanHaveRegionalValues();
		}

		public List<double> GetRegionalValues(NVector3 center, double radius)
		{
			return this.CloudData.GetRegionalValues(center, radius);
		}

		public List<NVector3> GetRegionalDeltaVectors(NVector3 center, double radius)
		{
			// Null when there is no computable or it does not implement the output interface.
			return (MyComputable as IComputeRegionalValuesOutput)?.GetDeltasForRegion(center, radius);
		}
		public (bool X, bool Y, bool Z) GetComponentsInUse()
		{
			// Without that interface, all three axes count as in use.
			return (MyComputable as IComputeRegionalValuesOutput)?.GetComponentsInUse() ?? (true, true, true);
		}

		public StatisticsDouble ComputeRegionalValueStatistics()
		{
			return this.CloudData.ComputeRegionalValueStatistics();
		}
		#endregion

		public override bool TransformToy(NScalingTransform deltaTransInWorld)
		{
			var existingTransform = this.CloudBaseToWorld ?? new NScalingTransform();
			// A missing transform is replaced by a default-constructed one; the delta is
			// multiplied on the left, so it acts in world space after the existing placement, and
			// the setter marks a revision before Normalize runs on the new transform.
			CloudBaseToWorld = (deltaTransInWorld) * existingTransform;
			CloudBaseToWorld.Normalize();
			return true;
		}

		public override NTransform Transform { get; set; }

		public void MarkRevision()
		{
			// Interlocked keeps concurrent calls from losing increments.
			Interlocked.Increment(ref _revisionLevel);
			this.ClearMyCalloutsCaches();
		}

		#region IExportablePoints
		public ExportedPointsInfo GetDataForExport()
		{
			return null;
		}
		#endregion IExportablePoints

		#region IToyWithToleranceDeviation

		[CanBeNull]
		public ISetToleranceDeviation GetTolerance()
		{
			return OutputToyToleranceHelper.GetTolerance<CloudToy>(this);
		}

		ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
		{
			// Returns the same object as the public GetTolerance, so both interfaces hand back one
			// tolerance.
			return GetTolerance();
		}
		#endregion IToyWithToleranceDeviation
	}
}
