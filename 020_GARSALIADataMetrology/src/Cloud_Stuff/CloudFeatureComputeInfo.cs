/*
 * Keeps the settings and per-cloud snapshots from the last cloud feature computation and saves or
 * restores them through the Blur serializer. UpdateForCompute replaces every recorded value at
 * once. The serializing constructor reads fields in the exact order Serialize writes them. For
 * saves from older schema versions, it derives the fields they lack.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Data.Metrology.Cloud_Stuff
{
    [Blur("CloudFeatureComputeInfo", 1)]
    [Obsolete]
    public class CloudFeatureComputeInfo : IBlurSerializable
    {
        #region Constructors

        /// <summary>
        /// NaN voxel size and clipping offset, with metadata 0 and empty collections, mark that no
        /// computation has been recorded yet.
        /// </summary>
        public CloudFeatureComputeInfo()
        {
            _lastComputedClippingTransforms = new HashSet<NTransform>();
            _lastVoxelize = false;
            _lastVoxelSize = double.NaN;
            _lastClippingOffset = double.NaN;
            _lastComputedMetadata = 0;
            _lastComputedCloudInfo = new Dictionary<Cloud, CloudInfo>();
        }

        #endregion Constructors

        #region Serialization

        protected CloudFeatureComputeInfo( BlurSerializer s )
        {
            // The saved schema version decides which trailing fields exist in the stream.
            int schemaVersion = s.GetSavedSchema<CloudFeatureComputeInfo>( this );
            _lastVoxelSize = s.ReadDouble();
            _lastClippingOffset = s.ReadDouble();
            _lastComputedMetadata = s.Read<CloudMetadata>();
            _lastComputedClippingTransforms = s.ReadObjectHashSet<NTransform>();
            _lastComputedCloudInfo = s.ReadDictionaryObOb<Cloud, CloudInfo>();
            // Schema 0 saves have no voxelize flag, so it is derived from the voxel size. For
            // example, 0.5 gives true, while 0 or NaN gives false because NaN > 0 is false.
            if (schemaVersion < 1)
                _lastVoxelize = _lastVoxelSize > 0;
            else
                _lastVoxelize = s.ReadBool();
        }

        /// <summary>
        /// Write order must match the read order in the serializing constructor. The voxelize flag
        /// comes last so that older streams, which end before it, still read correctly.
        /// </summary>
        public void Serialize( BlurSerializer s )
        {
            s.Write( _lastVoxelSize );
            s.Write( _lastClippingOffset );
            s.Write( _lastComputedMetadata );
            s.WriteObjects( _lastComputedClippingTransforms );
            s.WriteDictionaryObOb( _lastComputedCloudInfo );
            s.Write(_lastVoxelize); // since schema version 1
        }
        #endregion Serialization

        #region Properties

        private bool _lastVoxelize;
        public bool LastVoxelize
        {
            get { return _lastVoxelize; }
        }

        private double _lastVoxelSize;
        public double LastVoxelSize
        {
            get { return _lastVoxelSize; }
        }

        private double _lastClippingOffset;
        public double LastClippingOffset
        {
            get { return _lastClippingOffset; }
        }

        private CloudMetadata _lastComputedMetadata;
        public CloudMetadata LastComputedMetadata
        {
            get { return _lastComputedMetadata; }
        }

        private HashSet<NTransform> _lastComputedClippingTransforms;
        public HashSet<NTransform> LastComputedClippingTransforms
        {
            get { return _lastComputedClippingTransforms; }
            // This is the only property that can be reassigned outside UpdateForCompute, and it
            // replaces the set reference rather than its contents.
            set { _lastComputedClippingTransforms = value; }
        }

        private Dictionary<Cloud, CloudInfo> _lastComputedCloudInfo;
        public Dictionary<Cloud, CloudInfo> LastComputedCloudInfo
        {
            get { return _lastComputedCloudInfo; }
        }
        #endregion Properties

        #region Public
        /// <summary>
        /// The caller's set and dictionary instances are stored directly, not copied, so later
        /// changes the caller makes to them show through these properties.
        /// </summary>
        public void UpdateForCompute(bool voxelize, double voxelSize, double clippingOffset, CloudMetadata metadata, HashSet<NTransform> offsetClippingTransforms, Dictionary<Cloud, CloudInfo> info)
        {
            _lastVoxelize = voxelize;
            _lastVoxelSize = voxelSize;
            _lastClippingOffset = clippingOffset;
            _lastComputedMetadata = metadata;
            _lastComputedClippingTransforms = offsetClippingTransforms;
            _lastComputedCloudInfo = info;
        }
        #endregion Public

        /// <summary>
        /// Immutable per-cloud snapshot of the revisions, voxel settings, transform and point count
        /// seen at compute time.
        /// </summary>
        [Blur("CloudInfo", 2)]
        public class CloudInfo : IBlurSerializable
        {
            public readonly int PointRevision;
            public readonly int DirectionRevision;
            public readonly int BoundaryRevision;
            public readonly bool Voxelize;
            public readonly double VoxelSize;
            public readonly NTransform Transform;
            public readonly int NumberOfPoints;

            public CloudInfo(int pointRevision, int directionRevision, int boundaryRevision, bool voxelize, double voxelSize, NTransform transform, int numberOfPts)
            {
                PointRevision = pointRevision;
                DirectionRevision = directionRevision;
                BoundaryRevision = boundaryRevision;

                Voxelize = voxelize;
                VoxelSize = voxelSize;
                Transform = transform;
                NumberOfPoints = numberOfPts;
            }
            #region Serialization

            protected CloudInfo( BlurSerializer s )
            {
                int schemaVersion = s.GetSavedSchema<CloudFeatureComputeInfo.CloudInfo>( this );
                PointRevision = s.ReadInt();
                DirectionRevision = s.ReadInt();
                // Schema 0 data has no boundary revision, so such entries get int.MinValue and the
                // stream position stays aligned.
                BoundaryRevision = schemaVersion < 1 ? int.MinValue : s.ReadInt();
                VoxelSize = s.ReadDouble();
                Transform = (NTransform)s.ReadObject();
                NumberOfPoints = s.ReadInt();
                // Before schema 2 there was no stored flag, so it follows VoxelSize > 0, as in the
                // outer class.
                if (schemaVersion < 2)
                    Voxelize = VoxelSize > 0;
                else
                    Voxelize = s.ReadBool();

            }

            /// <summary>
            /// Every field is written at the current schema, including BoundaryRevision and
            /// Voxelize, in the order the serializing constructor reads them.
            /// </summary>
            public void Serialize( BlurSerializer s )
            {
                s.Write( PointRevision );
                s.Write( DirectionRevision );
                s.Write( BoundaryRevision );
                s.Write( VoxelSize );
                // The cast to object selects the object overload of Write, which matches the
                // ReadObject call used when loading.
                s.Write( (object)Transform );
                s.Write( NumberOfPoints );
                s.Write( Voxelize );
            }
            #endregion Serialization

        }
    }
}
