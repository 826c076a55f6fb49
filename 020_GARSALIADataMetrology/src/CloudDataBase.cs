/*
 * Stores point cloud data, with optional per-point probing directions and per-point values, behind
 * an abstract interface. One implementation keeps flat lists; the other wraps a scanned point
 * cloud. Each instance holds one interlocker token, and derived methods take a GarsaliaInterlocker
 * on it that the using statement releases when the method ends. Both implementations can be read
 * by their serializing constructors, but their Serialize methods throw InvalidOperationException,
 * so these types are never written. Regional values are the per-point values inside a sphere, and
 * they exist only once values are enabled or supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [BlurAttribute(nameof(CloudDataBase))]
    [Obsolete]
    public abstract class CloudDataBase : IRegionalValues , IBlurSerializable
    {
        public abstract void Serialize(BlurSerializer s);
        /// <summary>
        /// Used by every derived method that guards state; each new instance, clones included, gets
        /// its own token from this initializer.
        /// </summary>
        protected GarsaliaInterlockerToken _token = new GarsaliaInterlockerToken();
        protected CloudDataBase()
        {
        }

        public abstract CloudDataBase MakeClone();

        public abstract ulong ComputePointCount();

        public virtual bool HasPoints()
        {
            // Counts points by default; CloudDataScanLines overrides this to ask the wrapped cloud
            // directly.
            return ComputePointCount() != 0;
        }

        public abstract List<NVector3> GetAllPoints();

        public virtual List<(NVector3 point, NPointFloat scanDir)> GetPointsInBoundingBox(BoundingBox bounds)
        {
            // Null unless a derived class overrides it.
            return null;
        }

        public abstract void AddData(IEnumerable<NVector3> pts, IEnumerable<NPointFloat> probingDirections, IEnumerable<double> values);

        public abstract ulong RemovePoints(List<ulong> indicesToRemove);

        public abstract void Clear();

        public abstract List<NVector3> GetPointsByIndex(IEnumerable<ulong> indices);

        public abstract ulong RemovePoints(NVoxelCloud deletionMask, NTransform cloudToDeletionMask = null);

        public abstract NVector3 GetAverageScanDirection();

        public abstract List<NPointFloat> GetScanDirectionsByIndex(IEnumerable<ulong> indices);

        public abstract List<NPointFloat> GetAllScanDirections();

        public virtual bool CanHaveRegionalValues()
        {
            return false;
        }

        public virtual List<double> GetRegionalValues(NVector3 center, double radius)
        {
            return null;
        }

        public List<NVector3> GetRegionalDeltaVectors(NVector3 center, double radius)
        {
            throw new NotImplementedException();
        }

        public (bool X, bool Y, bool Z) GetComponentsInUse()
        {
            throw new NotImplementedException();
        }

        public virtual StatisticsDouble ComputeRegionalValueStatistics()
        {
            return null;
        }

        public abstract void EnableRegionalValues();

        public virtual List<double> GetAllValues()
        {
            return null;
        }

        public virtual NScannedPointCloud GetAsNScannedPointCloud()
        {
            NScannedPointCloud result = new NScannedPointCloud();
            // No directions are passed, so the result carries only points and the values, which
            // may be null.
            result.AddPoints(GetAllPoints(), null, GetAllValues());
            return result;
        }

        public virtual void AddScanLine(NScanLine newLine)
        {
            // A missing scanner frame yields Invalid, which takes the no-direction path below.
            NVector3 scannerZ = newLine.scannerFrame?.GetZAxis() ?? NVector3.Invalid;
            if (!scannerZ.IsValid())
            {
                AddData(newLine.points, null, newLine.values);
                return;
            }

            // The scanner's Z axis, narrowed to float, becomes the probing direction of every
            // point in the line.
            NPointFloat probingDirection = new NPointFloat((float)scannerZ.x, (float)scannerZ.y, (float)scannerZ.z);
            AddData(newLine.points, Enumerable.Repeat(probingDirection, newLine.points.Count).ToList(), newLine.values);
        }
    }

    [BlurAttribute(nameof(CloudDataPoints))]
    [Obsolete]
    public class CloudDataPoints : CloudDataBase
    {
        public override void Serialize( BlurSerializer s )
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Points, directions and values are matched by index. Directions and values stay null
        /// until first supplied, and AddData appends them separately from the points.
        /// </summary>
        List<NVector3> cloud = new List<NVector3>();
        List<NPointFloat> _probingDirections;
        List<double> values;

        protected CloudDataPoints( BlurSerializer s )
        {
            cloud = s.ReadList<NVector3>();
            _probingDirections = s.ReadList<NPointFloat>();
            values = s.ReadList<double>();
        }

        public CloudDataPoints()
        {
        }

        /// <summary>
        /// Starts with an empty values list, so CanHaveRegionalValues is true from the start.
        /// </summary>
        public CloudDataPoints( bool withValues )
        {
            values = new List<double>();
        }

        public override NVector3 GetAverageScanDirection()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Invalid when no directions have been added.
            if (_probingDirections == null || !_probingDirections.Any())
            {
                return NVector3.Invalid;
            }

            // Summing and then normalizing gives the direction of the mean, because dividing the
            // sum by the count would not change it after normalization.
            NPointFloat sum = NPointFloat.None;
            foreach (NPointFloat probingDirection in _probingDirections)
            {
                sum.Add(probingDirection);
            };
            return new NVector3(sum.x, sum.y, sum.z).Normalize();
        }

        public override CloudDataBase MakeClone()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Copies each list, so the clone and this instance change independently; null
            // directions or values stay null.
            CloudDataPoints result = new CloudDataPoints()
            {
                cloud = cloud.ToList(), _probingDirections = _probingDirections?.ToList(),
                values = values?.ToList()
            };
            return result;
        }

        public override void AddData( IEnumerable<NVector3> pts, IEnumerable<NPointFloat> probingDirections, IEnumerable<double> vals )
        {
            using var _ = new GarsaliaInterlocker(ref _token);

            cloud.AddRange( pts );

            // Directions and values are appended only when supplied, so they line up with cloud
            // only if every call supplies them for every point.
            if ( probingDirections != null )
            {
                if ( _probingDirections == null )
                {
                    _probingDirections = new List<NPointFloat>( probingDirections );
                }
                else
                {
                    _probingDirections.AddRange( probingDirections );
                }
            }

            if ( vals != null )
            {
                if ( values == null )
                {
                    values = new List<double>( vals );
                }
                else
                {
                    values.AddRange( vals );
                }
            }
        }

        public override void Clear()
        {
            using var _ = new GarsaliaInterlocker(ref _token);

            cloud.Clear();
            // With directions and values set to null, CanHaveRegionalValues is false until values
            // are supplied again or EnableRegionalValues runs.
            _probingDirections = null;
            values = null;
        }

        public override ulong RemovePoints( List<ulong> indicesToRemove )
        {
            if ( indicesToRemove == null || indicesToRemove.Count < 1 )
            {
                return 0;
            }

            // Duplicates are removed and the indices sorted so one forward pass can step through
            // them: {3,1,3} becomes [1,3], and a five-point cloud keeps points 0, 2 and 4 and
            // returns 2.
            List<ulong> ordered = indicesToRemove.Distinct().OrderBy( v => v ).ToList();
            int curIdx = 0;
            // nextRemove holds the next sorted index to drop, or null once the list is used up;
            // after that every remaining point is kept.
            int? nextRemove = (int) ordered[curIdx];

            List<NVector3>
                newCloud = new List<NVector3>();
            using var _ = new GarsaliaInterlocker(ref _token);
            List<double>
                newValues = values != null ? new List<double>() : null;
            // Values and directions are filtered only when their length equals the point count;
            // otherwise the old lists are kept as they are.
            if ( newValues != null && values.Count != cloud.Count )
            {
                newValues = null;
            }
            List<NPointFloat>
                newDirections = _probingDirections != null && _probingDirections.Count == cloud.Count ? new List<NPointFloat>() : null;

            int deleted = 0;
            for ( int i = 0; i < cloud.Count; i++ )
            {
                if ( nextRemove.HasValue && i == nextRemove.Value )
                {
                    deleted++;
                    // Move to the next index to remove; indices at or past the point count never
                    // match and are not counted.
                    if ( ordered.HasIndex( ++curIdx ) )
                    {
                        nextRemove = (int) ordered[curIdx];
                    }
                    else
                    {
                        nextRemove = null;
                    }
                }
                else
                {
                    newCloud.Add( cloud[i] );

                    newValues?.Add( values[i] );
                    newDirections?.Add( _probingDirections[i] );
                }
            };

            cloud = newCloud;

            if ( newValues != null )
            {
                values = newValues;
            }

            if ( newDirections != null )
            {
                _probingDirections = newDirections;
            }

            return (ulong) deleted;
        }

        public override ulong RemovePoints( NVoxelCloud deletionMask, NTransform cloudToDeletionMask = null )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // The helper may replace cloud and values through ref; directions are not passed to
            // it.
            return NScanLine.RemovePointsUsingVoxelMask( deletionMask, cloudToDeletionMask, ref cloud, ref values );
        }

        public override List<NVector3> GetPointsByIndex( IEnumerable<ulong> indices )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Indices are cast to int and must be below the point count, or the list indexer
            // throws.
            return indices.Select( t => cloud[(int) t] ).ToList();
        }

        public override ulong ComputePointCount()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return (ulong) cloud.Count;
        }

        public override List<NVector3> GetAllPoints()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Returns a copy, so callers never hold the guarded list itself.
            return cloud.ToList();
        }

        public override List<double> GetAllValues()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return values?.ToList();
        }

        public override bool CanHaveRegionalValues()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return values != null;
        }

        public override List<double> GetRegionalValues( NVector3 center, double radius )
        {
            // Checked before this method takes the lock; CanHaveRegionalValues takes and releases
            // the lock on its own.
            if ( !CanHaveRegionalValues() )
            {
                return null;
            }

            List<double>
                result = new List<double>();

            // Points inside the inner box, whose half-size is radius over the square root of 3,
            // are certainly within the radius. Only points in the outer box but not the inner box
            // need the distance test. Example: radius 10 gives an inner half-size of about 5.77.
            BoundingBox
                box = new BoundingBox( ref center, radius ),
                tinyBox = new BoundingBox( ref center, radius / Math.Sqrt( 3.0 ) );
            double
                sqrRadius = radius * radius;

            using var _ = new GarsaliaInterlocker(ref _token);
            for ( int i = 0; i < cloud.Count; i++ )
            {
                // Skips points that have no value at their index or a NaN value.
                if ( !values.HasIndex( i ) || double.IsNaN( values[i] ) )
                {
                    continue;
                }
                NVector3
                    pt = cloud[i];
                // Outside the outer box means farther than radius along some axis, so the point is
                // rejected without a distance computation.
                if ( !box.IsPointInBox( ref pt ) )
                {
                    continue;
                }
                if ( tinyBox.IsPointInBox( ref pt ) )
                {
                    result.Add( values[i] );
                }
                else if ( pt.SquaredDistance( ref center ) <= sqrRadius )
                {
                    result.Add( values[i] );
                }
            }

            return result;
        }

        public override StatisticsDouble ComputeRegionalValueStatistics()
        {
            if ( !CanHaveRegionalValues() )
            {
                return null;
            }

            using var _ = new GarsaliaInterlocker(ref _token);
            // The statistics cover the whole values list, not one region.
            return new StatisticsDouble( values );
        }

        public override List<NPointFloat> GetScanDirectionsByIndex(IEnumerable<ulong> indices)
        {

            using var _ = new GarsaliaInterlocker(ref _token);
            // Null when no directions were ever added.
            return _probingDirections == null ? null : indices.Select(i => _probingDirections[(int)i]).ToList();
        }

        public override List<NPointFloat> GetAllScanDirections()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return _probingDirections?.ToList();
        }

        public override void EnableRegionalValues()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Replaces any existing values with an empty list.
            values = new List<double>();
        }
    }

    [BlurAttribute(nameof(CloudDataScanLines))]
    [Obsolete]
    public class CloudDataScanLines : CloudDataBase
    {
        public override void Serialize( BlurSerializer s )
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Every operation delegates to this cloud while holding the interlocker.
        /// </summary>
        NScannedPointCloud cloud = new NScannedPointCloud();

        protected CloudDataScanLines( BlurSerializer s )
        {
            cloud = (NScannedPointCloud) s.ReadObject();
        }

        public CloudDataScanLines()
        {

        }

        public CloudDataScanLines( NScannedPointCloud source )
        {
            // Keeps the given cloud itself, not a copy, so later changes made through the caller's
            // reference show up here.
            cloud = source;
        }

        public override CloudDataBase MakeClone()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Uses the wrapped cloud's own MakeClone, so the copy gets its own cloud object.
            return new CloudDataScanLines() { cloud = cloud.MakeClone() };
        }

        public override void AddData( IEnumerable<NVector3> pts, IEnumerable<NPointFloat> probingDirections, IEnumerable<double> vals )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            cloud.AddPoints( pts, probingDirections, vals );
        }

        public override void Clear()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            cloud.Clear();
        }

        public override ulong RemovePoints( List<ulong> indicesToRemove )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.RemovePoints( indicesToRemove );
        }

        public override List<NVector3> GetPointsByIndex( IEnumerable<ulong> indices )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.GetPointsByIndex( indices );
        }

        public override ulong RemovePoints( NVoxelCloud deletionMask, NTransform cloudToDeletionMask = null )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.RemovePoints( deletionMask, cloudToDeletionMask );
        }

        public override ulong ComputePointCount()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.ComputePointCount();
        }

        public override bool HasPoints()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Uses HasData instead of counting points.
            return cloud.HasData();
        }

        public override List<NVector3> GetAllPoints()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.GetAllPoints();
        }

        public override void AddScanLine( NScanLine newLine )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // Hands the whole line to the cloud instead of the base class's per-point direction
            // expansion.
            cloud.AddScanLine( newLine );
        }

        public override List<double> GetAllValues()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.GetAllValues();
        }

        public override NVector3 GetAverageScanDirection()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.GetAverageScanFrameDirection();
        }

        public override bool CanHaveRegionalValues()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.CanHaveRegionalValues();
        }

        public override List<double> GetRegionalValues( NVector3 center, double radius )
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.GetRegionalValues( center, radius );
        }

        public override StatisticsDouble ComputeRegionalValueStatistics()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.ComputeRegionalValueStatistics();
        }

        /// <summary>
        /// Only use this when you know that a tlock call has already been made. This is generally true for functions used by the IChartableData interface.
        /// </summary>
        public NScannedPointCloud GetNScannedPointCloudAsReference()
        {
            return cloud;
        }

        public override NScannedPointCloud GetAsNScannedPointCloud()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            // A clone taken under the lock, unlike GetNScannedPointCloudAsReference, which returns
            // the live cloud without locking.
            return cloud.MakeClone();
        }

        public override void EnableRegionalValues()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            cloud.EnableRegionalValues();
        }

        public override List<NPointFloat> GetScanDirectionsByIndex(IEnumerable<ulong> indices)
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.GetDirectionsByIndex(indices);
        }

        public override List<NPointFloat> GetAllScanDirections()
        {
            using var _ = new GarsaliaInterlocker(ref _token);
            return cloud.GetAllDirections();
        }
    }
}
