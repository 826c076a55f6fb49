/*
 * Concentricity check that adds an optional projected zone, projected zone offset distance and
 * cross-section criteria to the basic tolerance check with material modifier. The three values are
 * written after the base fields and read back according to the saved schema. Set copies them and
 * ToString prints them, and the criteria is accepted for every evaluation method.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Schema 1 added ProjectedZone before the criteria; schema 2 added ProjectedZoneOffsetDistance
    /// at the end.
    /// </summary>
    [Blur("GDTCheckConcentricityToy", 2)]
    public class GDTCheckConcentricityToy : GDTCheckBasicTolWithMatModToy, IHaveGDTCrossSectionCriteria, IHaveProjectedZone
    {
        public override string DescriptiveName => Strings.Concentricity;

        public double? ProjectedZone { get; set; }

        public double? ProjectedZoneOffsetDistance { get; set; }

        /// <summary> Cross Section Criteria (null if not used) </summary>
        public double? CrossSectionCriteria { get; set; }

        /////////////////////////////////////////
        // IO
        /////////////////////////////////////////
        #region IO

        public override void Serialize(BlurSerializer s)
        {
            // Saved order is ProjectedZone, CrossSectionCriteria, ProjectedZoneOffsetDistance,
            // which the reading constructor follows for schema 2 data.
            base.Serialize(s);
            s.Write(ProjectedZone);
            s.Write(CrossSectionCriteria);
            s.Write(ProjectedZoneOffsetDistance);
        }

        protected GDTCheckConcentricityToy(BlurSerializer s) : base(s)
        {
            // Example: schema 0 data holds only the criteria, schema 1 holds the projected zone
            // then the criteria, and schema 2 adds the offset distance last; fields absent from
            // older data stay null.
            if (s.GetSavedSchema(this) >= 1)
            {
                ProjectedZone = s.ReadNullable<double>();
            }
            CrossSectionCriteria = s.ReadNullable<double>();
            if (s.GetSavedSchema(this) >= 2)
            {
                ProjectedZoneOffsetDistance = s.ReadNullable<double>();
            }
        }

        #endregion

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code

        public GDTCheckConcentricityToy()
        {
        }

        public GDTCheckConcentricityToy(GDTCheckConcentricityToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            // Any other source type, or null, leaves all three values null.
            GDTCheckConcentricityToy gdtCheckConcentricityToy = source as GDTCheckConcentricityToy;
            ProjectedZone = gdtCheckConcentricityToy?.ProjectedZone ?? null;
            ProjectedZoneOffsetDistance = gdtCheckConcentricityToy?.ProjectedZoneOffsetDistance ?? null;
            CrossSectionCriteria = gdtCheckConcentricityToy?.CrossSectionCriteria ?? null;
        }

        public override string ToString()
        {
            return base.ToString() +
                $", ProjectedZone: {ProjectedZone?.ToString() ?? "null"}" +
                $", ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance?.ToString() ?? "null"}" +
                $", CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}";
        }

        public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method)
        {
            // No evaluation method is rejected, unlike the orientation and composite true position
            // checks, which require ISO in the method's text.
            return true;
        }

        #endregion
    }
}
