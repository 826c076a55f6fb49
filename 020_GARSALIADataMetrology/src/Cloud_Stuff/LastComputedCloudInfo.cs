/*
 * Records the settings and input states that a computed cloud was last built from, so that a later
 * request can tell whether that result is still valid or must be recomputed. Two dictionaries hold
 * one snapshot per input scan pass and per input cloud: revision counters plus a transform taken
 * relative to the cloud. GetPassInfo and GetCloudInfo create these entries on demand,
 * CanReuseCloud compares the current inputs against them, and RemoveMissingInputs prunes entries
 * whose inputs are gone. The record and its nested entries round-trip through the Blur serializer,
 * and MakeDeepCopy produces a copy that does not share entry objects.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Cloud_Stuff
{
    [Blur("LastComputedCloudInfo", 0)]
    internal class LastComputedCloudInfo : IBlurSerializable
    {
        // constructors

        public LastComputedCloudInfo()
        {
            _passInfoMap = new Dictionary<ScanPassToy, PassInfo>();
            _cloudInfoMap = new Dictionary<GARSALIA.Data.Metrology.Physical_Toys.Cloud, CloudInfo>();
        }


        // serialization

        private LastComputedCloudInfo( BlurSerializer s )
        {
            // Fields are read in exactly the order Serialize writes them: voxel size, clipping
            // list, pass map, cloud map. Any added field must be placed at the same position on
            // both sides.
            LastVoxelSize           = s.ReadDouble();
            ClippingCoefficients    = s.ReadList<NVector4>();
            _passInfoMap            = s.ReadDictionaryObOb<ScanPassToy, PassInfo>();
            _cloudInfoMap           = s.ReadDictionaryObOb<GARSALIA.Data.Metrology.Physical_Toys.Cloud, CloudInfo>();
        }

        /// <summary>
        /// Keys are shared with the source, while the entry objects, the clipping list and the
        /// transforms are newly created. A null ClippingCoefficients stays null in the copy, which
        /// CanReuseCloud treats as having no clipping.
        /// </summary>
        public LastComputedCloudInfo MakeDeepCopy()
        {
            var copy = new LastComputedCloudInfo();
            copy.LastVoxelSize = this.LastVoxelSize;
            if ( this.ClippingCoefficients != null )
            {
                copy.ClippingCoefficients = new List<NVector4>();
                foreach ( NVector4 coeffs in this.ClippingCoefficients )
                    copy.ClippingCoefficients.Add( coeffs );
            }

            // Reusing the same key objects means the copy's Contains and TryGetValue lookups still
            // match the live input passes and clouds.
            foreach ( var pair in _passInfoMap )
            {
                var passInfo = pair.Value;
                PassInfo copyInfo = new PassInfo
                {
                    FilterRevision              = passInfo.FilterRevision,
                    VolumeRevision              = passInfo.VolumeRevision,
                    LastChunkCount              = passInfo.LastChunkCount,
                    TransformRelativeToCloud    = new NScalingTransform(passInfo.TransformRelativeToCloud),
                };
                copy._passInfoMap.Add( pair.Key, copyInfo );
            }

            foreach ( var pair in _cloudInfoMap )
            {
                var cloudInfo = pair.Value;
                CloudInfo copyInfo = new CloudInfo
                {
                    PointRevision               = cloudInfo.PointRevision,
                    BoundaryRevision            = cloudInfo.BoundaryRevision,
                    DirectionRevision           = cloudInfo.DirectionRevision,
                    TransformRelativeToCloud    = new NScalingTransform(cloudInfo.TransformRelativeToCloud),
                    PointCount                  = cloudInfo.PointCount,
                };
                copy._cloudInfoMap.Add( pair.Key, copyInfo );
            }

            return copy;
        }

        public void Serialize( BlurSerializer s )
        {
            s.Write( this.LastVoxelSize );
            s.Write( this.ClippingCoefficients );
            s.WriteDictionaryObOb( _passInfoMap );
            s.WriteDictionaryObOb( _cloudInfoMap );
        }


        // lookups

        public PassInfo GetPassInfo( ScanPassToy passToy )
        {
            // A pass seen for the first time gets a fresh entry whose revisions are int.MinValue.
            // CanReuseCloud compares against those values until the caller overwrites the fields.
            if ( _passInfoMap.TryGetValue( passToy, out var existing ) )
                return existing;

            var newInfo = new PassInfo();
            _passInfoMap[passToy] = newInfo;
            return newInfo;
        }

        /// <summary>
        /// isNew tells the caller that the returned entry holds only defaults (revisions 0,
        /// PointCount -1) and must be filled in from the cloud.
        /// </summary>
        public CloudInfo GetCloudInfo( GARSALIA.Data.Metrology.Physical_Toys.Cloud cloud,  out bool isNew )
        {
            if ( _cloudInfoMap.TryGetValue( cloud, out var existing ) )
            {
                isNew = false;
                return existing;
            }

            var newInfo = new CloudInfo();
            _cloudInfoMap[cloud] = newInfo;
            isNew = true;
            return newInfo;
        }


        /// <summary>
        /// A value of 0 means the last result was not voxelized; CanReuseCloud relies on this
        /// meaning.
        /// </summary>
        public double               LastVoxelSize           { get; set; }
        /// <summary>
        /// Null means no clipping was applied. An empty list is a different state: it only matches
        /// another empty list.
        /// </summary>
        public List<NVector4>       ClippingCoefficients    { get; set; }

        public bool CanReuseCloud( bool wantToVoxelize,  double desiredVoxelSize,  HashSet<ScanPassToy> inputPasses,  
                    HashSet<GARSALIA.Data.Metrology.Physical_Toys.Cloud> inputClouds,  NTransform cloudTransform,  List<NVector4> newCoefficients )
        {
            // The sizes are compared with exact double equality. Example: desired 0.5 with last
            // 0.5 continues; last 0 fails because the stored result was unvoxelized; not
            // voxelizing while last is 0.5 also fails.
            if ( wantToVoxelize )
            {
                if ( LastVoxelSize == 0 )
                    return false;
                if ( LastVoxelSize != desiredVoxelSize )                // not same size
                    return false;
            }
            else if ( LastVoxelSize != 0 )                              // old one was voxelized, but user doesn't want voxelized existing one
                return false;

            if ( newCoefficients == null && ClippingCoefficients != null )
                return false;

            // Coefficients are matched by membership, not position, once the counts agree. So a
            // stored [A, B] accepts a new [B, A].
            if ( newCoefficients != null )
            {
                if ( ClippingCoefficients == null || ClippingCoefficients.Count != newCoefficients.Count )
                    return false;

                foreach ( NVector4 coeffs in newCoefficients )
                {
                    if ( ClippingCoefficients.IndexOf( coeffs ) < 0 )
                        return false;
                }
            }

            // Only stored entries are checked: each must still be among the inputs, with unchanged
            // revisions and relative transform. An input pass that has no entry does not by itself
            // make this loop return false.
            foreach ( var pair in _passInfoMap )
            {
                ScanPassToy passToy = pair.Key;
                if ( !inputPasses.Contains( passToy ) )
                    return false;

                var info = pair.Value;
                if ( passToy.FilterRevision != info.FilterRevision  ||  passToy.VolumeRevision != info.VolumeRevision )
                    return false;
                // The product of !cloudTransform and the pass's current transform must equal the
                // stored relative transform within 1e-14. Otherwise the pass has moved relative to
                // the cloud.
                if ( !(!cloudTransform * passToy.Transform).IsEqualWithinTolerance( info.TransformRelativeToCloud, 1e-14 ) )
                    return false;
            }

            foreach ( var pair in _cloudInfoMap )
            {
                var cloudToy = pair.Key;
                if ( !inputClouds.Contains( cloudToy ) )
                    return false;

                var info = pair.Value;
                if ( cloudToy.ModifiedPointRevision != info.PointRevision )
                    return false;
                
                // Boundary and direction revisions are compared only when the cloud's metadata
                // carries the matching flag. Changes to those revisions on a cloud without the
                // flag do not block reuse.
                if ( cloudToy.Metadata.HasFlag( CloudMetadata.Boundary ) )
                {
                    if ( cloudToy.ModifiedBoundaryRevision != info.BoundaryRevision )
                        return false;
                }

                if ( cloudToy.Metadata.HasFlag( CloudMetadata.Directions ) )
                {
                    if ( cloudToy.ModifiedDirectionRevision != info.DirectionRevision )
                        return false;
                }

                if ( !(!cloudTransform * cloudToy.Transform).IsEqualWithinTolerance( info.TransformRelativeToCloud, 1e-14 ) )
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Missing keys are collected first and removed afterwards, because removing from a
        /// Dictionary while enumerating it throws InvalidOperationException. The lists are only
        /// allocated when something is missing.
        /// </summary>
        public void RemoveMissingInputs( HashSet<ScanPassToy> inputPasses,  HashSet<GARSALIA.Data.Metrology.Physical_Toys.Cloud> inputClouds )
        {
            List<ScanPassToy>               removedPasses  = null;
            List<GARSALIA.Data.Metrology.Physical_Toys.Cloud>    removedClouds  = null;

            foreach ( var pair in _passInfoMap )
            {
                if ( !inputPasses.Contains( pair.Key ) )
                {
                    if ( removedPasses == null )
                        removedPasses = new List<ScanPassToy>() { pair.Key };
                    else
                        removedPasses.Add( pair.Key );
                }
            }
            if ( removedPasses != null )
            {
                foreach ( var pass in removedPasses )
                    _passInfoMap.Remove( pass );
            }

            foreach ( var pair in _cloudInfoMap )
            {
                if ( !inputClouds.Contains( pair.Key ) )
                {
                    if ( removedClouds == null )
                        removedClouds = new List<GARSALIA.Data.Metrology.Physical_Toys.Cloud>() { pair.Key };
                    else
                        removedClouds.Add( pair.Key );
                }
            }
            if ( removedClouds != null )
            {
                foreach ( var cloud in removedClouds )
                    _cloudInfoMap.Remove( cloud );
            }
        }
   

        [Blur( "LastComputedCloudInfoPassInfo", 0 )]
        public class PassInfo : IBlurSerializable
        {
            public int              FilterRevision              { get; set; }
            public int              VolumeRevision              { get; set; }
            public int              LastChunkCount              { get; set; }
            public NTransform       TransformRelativeToCloud    { get; set; }

            /// <summary>
            /// A new pass starts with LastChunkCount 0 and an identity-constructed transform;
            /// neither is checked by CanReuseCloud.
            /// </summary>
            public PassInfo()
            {
                FilterRevision = int.MinValue;    // indeterminate
                VolumeRevision = int.MinValue;
                LastChunkCount = 0;
                TransformRelativeToCloud = new();
            }

            private PassInfo( BlurSerializer s )
            {
                // Field order here must mirror Serialize below exactly.
                FilterRevision = s.ReadInt();
                VolumeRevision = s.ReadInt();
                LastChunkCount = s.ReadInt();
                TransformRelativeToCloud = (NTransform)s.ReadObject();
            }

            public void Serialize( BlurSerializer s )
            {
                s.Write( FilterRevision );
                s.Write( VolumeRevision );
                s.Write( LastChunkCount );
                s.Write( TransformRelativeToCloud );
            }
        }

        [Blur( "LastComputedCloudInfoCloudInfo", 0 )]
        public class CloudInfo : IBlurSerializable
        {
            public int          PointRevision               { get; set; }
            public int          BoundaryRevision            { get; set; }
            public int          DirectionRevision           { get; set; }
            public NTransform   TransformRelativeToCloud    { get; set; }
            public int          PointCount                  { get; set; }

            public CloudInfo()
            {
                PointRevision = 0;
                BoundaryRevision = 0;
                DirectionRevision = 0;
                TransformRelativeToCloud = new();
                // PointCount starts at -1 while the revisions start at 0; CanReuseCloud never
                // reads PointCount.
                PointCount = -1;
            }

            private CloudInfo( BlurSerializer s )
            {
                PointRevision               = s.ReadInt();
                BoundaryRevision            = s.ReadInt();
                DirectionRevision           = s.ReadInt();
                TransformRelativeToCloud    = (NTransform)s.ReadObject();
                // PointCount is read after the transform because Serialize writes it last; moving
                // either line alone would misread saved data.
                PointCount                  = s.ReadInt();
            }

            public void Serialize( BlurSerializer s )
            {
                s.Write( PointRevision );
                s.Write( BoundaryRevision );
                s.Write( DirectionRevision );
                s.Write( TransformRelativeToCloud );
                s.Write( PointCount );
            }
        }

  
        // local members

        private readonly Dictionary<ScanPassToy, PassInfo>                      _passInfoMap;
        /// <summary>
        /// Both maps are keyed by the live input objects, so lookups depend on those objects'
        /// equality and hashing. Entries persist until RemoveMissingInputs drops the ones whose
        /// inputs are absent.
        /// </summary>
        private readonly Dictionary<GARSALIA.Data.Metrology.Physical_Toys.Cloud, CloudInfo>            _cloudInfoMap;
    }
}
