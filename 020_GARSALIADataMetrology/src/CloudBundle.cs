/*
 * Loads a cloud-bundle node from a saved stream and manages its child nodes; writing it back
 * throws. Loading restores the voxelization flag, voxel size, clipping offset and cached point
 * count, and reads past the other stored values. MakeRequiredChildren ensures a clipping-plane
 * bucket and a scan input bucket exist. OnCreateOptionsChanged adds or removes the voxel-reduced
 * cloud child to match CreateVoxelizedCloud. Compute and GetDataForExport return null,
 * ComputeByOnlyTransformingIfPossible returns true, and the point count comes from a cached field.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Geometry;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Configuration;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Marked obsolete and registered with the serializer under schema 0; only the stream
    /// constructor restores state, because Serialize throws.
    /// </summary>
    [Blur("CloudBundle", 0)]
    [Obsolete]
    public class CloudBundle : MetrologyBuildingToy, IComputableTransformable, IComputable, IDirtManagement, IMeasurementTarget, IExportablePoints
    {
        /// <summary>
        /// Cached point count; zero means not yet known, and PointCount then asks ComputePointCount
        /// for a value.
        /// </summary>
        private ulong pointCount;
        private bool createVoxelizedCloud = true;
        private double voxelCloudVoxelSize = .02;
        private double clippingPlaneOffset = .1;

        /// <summary>
        /// Reads values in exactly the order they were stored; each Read whose result is dropped
        /// only consumes its value so later reads stay aligned, so removing or reordering any of
        /// them would misread every field after it.
        /// </summary>
        protected CloudBundle(BlurSerializer s) : base(s)
        {
            Dirty = s.ReadBool();
            // redundant with .Status
            s.ReadBool(); // Complete
            clippingPlaneOffset = s.ReadDouble();
            s.ReadBool(); // TrigonContinuous
            createVoxelizedCloud = s.ReadBool();
            s.ReadObjectList<Plane>(); // StaticPlanes
            s.ReadObjectList<Plane>(); // Planes
            s.ReadDictionaryObOb<CloudToy, ClippingPlaneSet>(); // StaticCuttingPlaneSets
            s.ReadObject(); // UsedClouds
            s.ReadObject(); // OutputCloud
            pointCount = s.ReadULong();
            s.ReadString(); // CloudName
            voxelCloudVoxelSize = s.ReadDouble();
        }

        public override void Serialize(BlurSerializer s)
        {
            // Writing is not supported: any attempt to save this node throws, so it can be loaded
            // but not written back.
            throw new InvalidOperationException();
        }

        public CloudBundle(bool enableVoxelization)
        {
            CreateVoxelizedCloud = enableVoxelization;
        }

        public string InvalidComputationReason { get; set; }

        public bool IsFrozen { get; set; }

        public override string DescriptiveName => Strings.Cloud;

        public ulong PointCount
        {
            get
            {
                var value = pointCount;
                // Zero is treated as unknown and triggers ComputePointCount; because that method
                // returns 0, a zero count stays zero and is recomputed on every read.
                if (value == 0)
                {
                    value = ComputePointCount();
                    pointCount = value;
                }

                return value;
            }
            private set => pointCount = value;
        }

        public bool CreateVoxelizedCloud
        {
            get => createVoxelizedCloud;
            set => createVoxelizedCloud = value;
        }

        public double VoxelCloudVoxelSize
        {
            get => voxelCloudVoxelSize;
            set => voxelCloudVoxelSize = value;
        }

        public double ClippingPlaneOffset
        {
            get => clippingPlaneOffset;
            set => clippingPlaneOffset = value;
        }

        /// <summary>
        /// Returns true only when voxelization is on and the voxel-reduced cloud did not exist
        /// before the call, meaning the newly created child needs a compute. When voxelization is
        /// off it never requests a recompute and removes an existing child only if
        /// deleteUnneededItems is set.
        /// </summary>
        public bool OnCreateOptionsChanged(bool deleteUnneededItems = true)
        {
            var recomputeRequired = false;
            var toysToDelete = new List<Toy>();

            if (CreateVoxelizedCloud)
            {
                if (GetVoxelReducedCloud() == null)
                {
                    recomputeRequired = true;
                }

                // Creates the child when it was missing; when it already existed this just returns
                // it.
                GetVoxelReducedCloudOrAdd();
            }
            else
            {
                var outCloud = GetVoxelReducedCloud();
                if (outCloud != null)
                {
                    toysToDelete.Add(outCloud);
                }

                if (deleteUnneededItems)
                {
                    DeleteVoxelReducedCloud();
                }
            }

            return recomputeRequired;
        }



        /// <summary>
        /// Ensures both input buckets exist; the voxel-reduced cloud is created on demand by
        /// OnCreateOptionsChanged instead.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            GetClippingPlaneBucketOrAdd();
            GetScanBucketOrAdd();
        }

        public ulong ComputePointCount()
        {
            return 0;
        }

        public CloudToy GetVoxelReducedCloud()
        {
            return GetPrescribedChildsToy(PrescribedChild.VoxelReducedCloud) as CloudToy;
        }

        private CloudToy GetVoxelReducedCloudOrAdd()
        {
            return GetPrescribedChildsToyOrAdd(PrescribedChild.VoxelReducedCloud) as CloudToy;
        }

        public InputBucket GetClippingPlaneBucket() =>
            GetPrescribedChildsToy(PrescribedChild.ClippingPlaneBucket) as InputBucket;

        public InputBucket GetClippingPlaneBucketOrAdd() =>
            GetPrescribedChildsToyOrAdd(PrescribedChild.ClippingPlaneBucket) as InputBucket;

        public InputBucket GetScanBucketOrAdd() =>
            GetPrescribedChildsToyOrAdd(PrescribedChild.Input) as InputBucket;

        /// <summary>
        /// The scan input bucket serves as the measurement target and is created if absent.
        /// </summary>
        public MetrologyBuildingToy GetMeasurementTarget()
        {
            return GetScanBucketOrAdd();
        }

        public HashSet<MetrologyBuildingToy> GetMeasuredToys()
        {
            return GetMeasuredToysInternal();
        }

        public bool CanUseTargets => false;

        public bool CanUseClouds => true;

        public bool SinglePointMeasurement => false;

        public int GetMeasurementCount()
        {
            // The cached ulong point count is narrowed to int for the measurement interface.
            return (int)PointCount;
        }

        /// <summary>
        /// Maps each prescribed slot to a new child: both bucket slots get an InputBucket, Mesh and
        /// MeasuredFeatureBucket both get a MeshToy, and the two cloud slots differ only in data
        /// type (voxel versus point); any other slot goes to the base class.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.ClippingPlaneBucket:
                case PrescribedChild.Input:
                    return AddPrescribedChild(new InputBucket(), pc);
                case PrescribedChild.Mesh:
                case PrescribedChild.MeasuredFeatureBucket:
                    return AddPrescribedChild(new MeshToy(), pc);

                case PrescribedChild.VoxelReducedCloud:
                    return AddPrescribedChild(new CloudToy(CloudDataType.VoxelData), pc);
                case PrescribedChild.OutputCloud:
                    return AddPrescribedChild(new CloudToy(CloudDataType.PointData), pc);
                default:
                    return base.MakePrescribedChild(pc);
            }
        }

        public string Compute(ComputeInformation a)
        {
            return null; // Totally virtual
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
        {
            return new List<PrescribedChild>
                { PrescribedChild.ClippingPlaneBucket, PrescribedChild.Input };
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
        {
            return new List<PrescribedChild>
            {
                PrescribedChild.Mesh, PrescribedChild.VoxelReducedCloud,
                PrescribedChild.OutputCloud
            };
        }

        public HashSet<Toy> GetInputs()
        {
            return this.DefaultInputs();
        }

        public bool ComputeByOnlyTransformingIfPossible(ComputeInformation a, Dictionary<INTransform, NTransform> __)
        {
            // Handled by CloudToy
            return true;
        }

        public HashSet<Toy> GetOutputs()
        {
            return this.DefaultComputedDependents();
        }

        public bool Dirty { get; set; }

        /// <summary>
        /// Removes the voxel-reduced cloud through the owning building; if there is no such child,
        /// or no building is found, nothing happens.
        /// </summary>
        private void DeleteVoxelReducedCloud()
        {
            var example = GetVoxelReducedCloud();
            if (example == null)
            {
                return;
            }

            this.GetBuilding()?.RemoveToy(example);
        }

        public ExportedPointsInfo GetDataForExport()
        {
            return null;
        }

        /// <summary>
        /// Explicit interface members forward to the base lookup so IComputable callers get the
        /// same child resolution as the class itself.
        /// </summary>
        Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc)
        {
            return base.GetPrescribedChildsToy(pc);
        }

        Cubby IComputable.GetPrescribedChild(PrescribedChild pc)
        {
            return base.GetPrescribedChild(pc);
        }
    }
}
