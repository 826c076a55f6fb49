/*
 * Identifies an angle criterion between two sources of a circular pattern, tagged PatternAngles.
 * Its name joins the two source names with " - ", and its relation set holds the pattern serial
 * number plus the serial numbers of source A and source B. The relations go into the base class's
 * HashSet, so they keep no order, and a repeated serial number is stored once.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace GARSALIA.Data.Metrology
{
    [Blur("CircularPatternAnglesCriteriaId", 0)]
    public class CircularPatternAnglesCriteriaId : CriteriaId
    {
        /// <summary>
        /// Example:
        /// 
        ///     Angle, Pattern A - Axis B - AnglesToy SN - [Pattern SN, Source A SN, Source B SN]
        /// </summary>
        public CircularPatternAnglesCriteriaId(CircularPatternDimensionToy.CircularPatternAngles ang, Guid circularPatternSerialNumber) 
            : this(CreateName(ang), CreateCriteriaRelationship(circularPatternSerialNumber, ang.SourceA.SerialNumber, ang.SourceB.SerialNumber))
        {
        }

        public CircularPatternAnglesCriteriaId(string name, Guid[] guids) : base(name, Criteria.PatternAngles, guids) { }

        [Obsolete]
        public static bool CanConvert(CriteriaId criteriaId, out CircularPatternAnglesCriteriaId convertedId)
        {
            convertedId = null;

            if (criteriaId is CircularPatternAnglesCriteriaId)
                return false;

            if (criteriaId.Tag == Criteria.PatternAngles)
            {
                // A plain CriteriaId tagged PatternAngles is rebuilt as this type with the same
                // name and relations. Any other tag returns false and leaves convertedId null.
                convertedId = new CircularPatternAnglesCriteriaId(criteriaId.Name, criteriaId._relatesTo.ToArray());
                return true;

            }

            return false;
        }

        private static string CreateName(CircularPatternDimensionToy.CircularPatternAngles ang)
        {
            return $"{ang.NameA} - {ang.NameB}";
        }

        private static Guid[] CreateCriteriaRelationship(Guid toySerialNumber, params Guid[] relationships)
        {
            // For pattern P with sources A and B this yields [P, A, B] before the base class turns
            // it into a set.
            return new[] { toySerialNumber }.Concat(relationships).ToArray();
        }


        protected CircularPatternAnglesCriteriaId(BlurSerializer s) : base(s)
        {
        }
    }
}
