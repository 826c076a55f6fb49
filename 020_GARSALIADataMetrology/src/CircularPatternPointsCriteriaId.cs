using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Identifies a radius measurement on a circular pattern by its name plus the pattern and the
    /// points it uses.
    /// </summary>
    [Blur("PatternPointsCriteriaId", 0)]
    public class CircularPatternPointsCriteriaId : CriteriaId
    {
        /// <summary>
        /// Example:
        ///     Radius, Pattern A - Axis B - Center X SN - [Pattern SN, Points SN]
        /// </summary>
        public CircularPatternPointsCriteriaId(CircularPatternDimensionToy.CircularPatternPoints circularPatternPoints, Guid circularPatternSerialNumber)
            : this(circularPatternPoints.Name, new[] { circularPatternSerialNumber }.Concat(circularPatternPoints.Guids).ToArray())
        {
        }

        public CircularPatternPointsCriteriaId(string name, Guid[] guids) : base(name, Criteria.PatternRadii, guids) { }

        /// <summary>
        /// Only an untyped id with the PatternRadii tag is converted; an id that is already this
        /// type returns false.
        /// </summary>
        [Obsolete]
        public static bool CanConvert(CriteriaId criteriaId, out CircularPatternPointsCriteriaId convertedId)
        {
            convertedId = null;

            if (criteriaId is CircularPatternPointsCriteriaId)
                return false;

            if (criteriaId.Tag == Criteria.PatternRadii)
            {
                convertedId = new CircularPatternPointsCriteriaId(criteriaId.Name, criteriaId._relatesTo.ToArray());
                return true;
            }

            return false;
        }

        protected CircularPatternPointsCriteriaId(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// Unlike the base, the name takes part in the match, and relations only need containment
        /// rather than equal sets.
        /// </summary>
        protected override bool Equals(CriteriaId other)
        {
            if (!(other is CircularPatternPointsCriteriaId otherId))
                return false;

            // This compares other.Tag and other.Name, which are the same values as otherId's.
            return Tag == other.Tag && Name == other.Name && RepresentsSameDimension(_relatesTo, otherId._relatesTo);
        }

        /// <summary>
        /// Because there can be multiple measurements on a circular pattern, the "P.".  "P1", "P2", "P3"...
        /// </summary>
        public static bool RepresentsSameDimension(HashSet<Guid> a, HashSet<Guid> b)
        {
            // if there are more points in a, check b within a.  If points in b, check a within b
            return a.Count >= b.Count ? b.All(a.Contains) : a.All(b.Contains);
        }

        /// <summary>
        /// This takes any two CriteriaIds, so ids of other kinds can also be compared here.
        /// </summary>
        public static bool RepresentsSameDimension(CriteriaId a, CriteriaId b)
        {
            return RepresentsSameDimension(a._relatesTo, b._relatesTo);
        }

        /// <summary>
        /// Hashes tag and name only, because equal ids may relate to different-sized guid sets, and
        /// those guids must stay out of the hash.
        /// </summary>
        public override int GetHashCode()
        {
            var code = new HashCode();
            code.Add(Tag);
            code.Add(Name);
            return code.ToHashCode();
        }
    }
}
