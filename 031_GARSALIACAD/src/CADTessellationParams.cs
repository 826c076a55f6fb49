using System;
using GARSALIA.Core;

namespace GARSALIA.CAD
{
    /// <summary> Used for storing and passing CAD model level tessellation parameters </summary>
    [BlurAttribute("CADTessellationParams")]
    public class CADTessellationParams: IEquatable<CADTessellationParams>, IBlurSerializable
    {

        // This indicates the ratio of the plate dimension to the maximum allowable chord height for the triangle.
        private double _chordHeightRatio;

        // This indicates the maximum allowed angle to deflect the triangle from the geometry's center normal
        private double _angleToleranceDeg;

        // This indicates the maximum triangle edge length allowed
        private double _maxTriangleEdgeLength;

        // This indicates the ratio of the plate dimension to the maximum allowable chord height for the triangle
        // Limit to be between 50 and 10,000. Lower ratios could result in a large number of triangles which could could take up a lot memory
        // Larger values could result in a small number of triangles and the calculations could be very inaccurate
        public double ChordHeightRatio
        {
            get { return _chordHeightRatio; }
            set
            {
                // Out-of-range values are clamped, not rejected: 20 becomes 50 and 20000 becomes
                // 10000.
                if (value < 50)
                {
                    _chordHeightRatio = 50;
                    return;
                }
                if (value > 10000)
                {
                    _chordHeightRatio = 10000;
                    return;
                }

                _chordHeightRatio = value;
            }
        }

        // This indicates the maximum allowed angle to deflect the triangle from the geometry's center normal.
        // Limit to be between 10 and 40.  10 to ensure that you don't use too many triangles when a large deviation like 0 degrees would be enough.
        // 40 so that you don't use too few triangles for accurately capturing the geometry.
        public double AngleToleranceDeg
        {
            get { return _angleToleranceDeg; }
            set
            {
                // Clamped into 10 to 40 degrees: 5 becomes 10 and 90 becomes 40.
                if (value < 10)
                {
                    _angleToleranceDeg = 10;
                    return;
                }
                if (value > 40)
                {
                    _angleToleranceDeg = 40;
                    return;
                }
                _angleToleranceDeg = value;
            }
        }

        // This indicates the maximum triangle edge length allowed, zero if there's no limit.
        public double MaxTriangleEdgeLength
        {
            get { return _maxTriangleEdgeLength; }
            // Not clamped; 0 means no limit, and negative values are stored as given.
            set { _maxTriangleEdgeLength = value; }
        }

        /// <summary> Serialize. </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(_chordHeightRatio);
            s.Write(_angleToleranceDeg);
            s.Write(_maxTriangleEdgeLength);
        }

        /// <summary> Deserialize constructor. </summary>
        protected CADTessellationParams(BlurSerializer s)
        {
            // Reads the fields directly, bypassing the setters, so stored values are not
            // re-clamped; the order must match Serialize.
            _chordHeightRatio = s.ReadDouble();
            _angleToleranceDeg = s.ReadDouble();
            _maxTriangleEdgeLength = s.ReadDouble();
        }

        /// <summary> Constructor </summary>
        public CADTessellationParams()
        {
            // Defaults: ratio 2000, angle 40 degrees and no edge-length limit; all of these lie
            // inside the clamp ranges.
            ChordHeightRatio = 2000;
            AngleToleranceDeg = 40;
            MaxTriangleEdgeLength = 0;
        }

        /// Copy constructor
        public CADTessellationParams(CADTessellationParams rhs)
        {
            // Goes through the setters, so values are clamped again; a null source throws.
            ChordHeightRatio = rhs.ChordHeightRatio;
            AngleToleranceDeg = rhs.AngleToleranceDeg;
            MaxTriangleEdgeLength = rhs.MaxTriangleEdgeLength;
        }

        /// <summary>  Test if given object is of certain value </summary>
        public bool Equals(CADTessellationParams other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Exact floating-point equality with no tolerance, so 40 and 40.0000001 differ.
            return _angleToleranceDeg.Equals(other._angleToleranceDeg) && _chordHeightRatio.Equals(other._chordHeightRatio) && MaxTriangleEdgeLength.Equals(other.MaxTriangleEdgeLength);
        }

        /// <summary>  Checks if two objects are equal </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Objects of a derived type never equal a base instance, which keeps Equals symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((CADTessellationParams)obj);
        }

        /// <summary>  Hashes for an object </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = _angleToleranceDeg.GetHashCode();
                // Mixes the same three fields that Equals compares, so equal objects hash equally;
                // unchecked lets the multiply wrap on overflow.
                hashCode = (hashCode * 397) ^ _chordHeightRatio.GetHashCode();
                hashCode = (hashCode * 397) ^ MaxTriangleEdgeLength.GetHashCode();
                return hashCode;
            }
        }

        /// <summary> Equalities </summary>
        public static bool operator ==(CADTessellationParams left, CADTessellationParams right)
        {
            // Routes to object.Equals, which handles nulls: null == null is true and null == x is
            // false.
            return Equals(left, right);
        }

        /// <summary> Inequalities </summary>
        public static bool operator !=(CADTessellationParams left, CADTessellationParams right)
        {
            return !Equals(left, right);
        }
    }
}
