/*
 * Abstract base for orientation checks that adds a zone type limited to bilateral or cylindrical
 * diameter, an optional projected zone with offset distance, and a cross-section criteria to the
 * basic tolerance check with material modifier. Saved data carries the zone type first, then the
 * projected zone, criteria and offset distance, and the reading constructor skips fields newer
 * than the saved schema. The zone type can be chosen from the feature's construction behavior, and
 * the criteria is accepted only for evaluation methods whose text contains ISO.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Schema 1 added ProjectedZone after the zone type; schema 2 added ProjectedZoneOffsetDistance
    /// at the end.
    /// </summary>
    [Blur("GDTCheckOrientationToy", 2)]
    public abstract class GDTCheckOrientationToy : GDTCheckBasicTolWithMatModToy, IHaveGDTZoneType, IHaveGDTCrossSectionCriteria, IHaveProjectedZone
    {
        #region Properties

        /// <summary>
        /// Shared by all instances; order matters because a new check takes the first entry,
        /// Bilateral.
        /// </summary>
        private static readonly List<GDTZoneType> _availableZoneTypes = new()
        {
            GDTZoneType.Bilateral,
            GDTZoneType.CylindricalDiameter,
        };

        public List<GDTZoneType> AvailableZoneTypes => _availableZoneTypes;

        private GDTZoneType _gdtZoneType;

        public GDTZoneType GDTZoneType
        {
            get => _gdtZoneType;
            set
            {
                // Rejecting values outside the list keeps, for example, SphericalDiameter off
                // orientation checks; the thrown InvalidOperationException does not name the
                // value.
                if (!AvailableZoneTypes.Contains(value))
                {
                    throw new System.InvalidOperationException();
                }
                _gdtZoneType = value;
            }
        }

        public double? ProjectedZone { get; set; }

        public double? ProjectedZoneOffsetDistance { get; set; }

        /// <summary> Cross Section Criteria (null if not used) </summary>
        public double? CrossSectionCriteria { get; set; }

        #endregion

        /////////////////////////////////////////
        // IO
        /////////////////////////////////////////
        #region IO

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_gdtZoneType);
            s.Write(ProjectedZone);
            s.Write(CrossSectionCriteria);
            s.Write(ProjectedZoneOffsetDistance);
        }

        protected GDTCheckOrientationToy(BlurSerializer s) : base(s)
        {
            // Assigned to the field directly, so a stored zone type is not checked against the
            // list.
            _gdtZoneType = s.Read<GDTZoneType>();
            // Example: schema 0 data holds the zone type then the criteria; schema 1 inserts the
            // projected zone between them; schema 2 appends the offset distance. Missing values
            // stay null.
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
        // CODE
        /////////////////////////////////////////

        #region

        #region constructors

        public GDTCheckOrientationToy()
        {
            _gdtZoneType = AvailableZoneTypes.First();
        }

        public GDTCheckOrientationToy(GDTCheckOrientationToy source)
        {
            Set(source);
        }

        #endregion

        #region AsNewSource / ShallowClone

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            GDTCheckOrientationToy gdtCheckOrientationToy = source as GDTCheckOrientationToy;
            // A source that is not an orientation check, or null, gives CylindricalDiameter and
            // null for the three optional values; this fallback differs from the Bilateral default
            // a new check starts with.
            GDTZoneType = gdtCheckOrientationToy?.GDTZoneType ?? GDTZoneType.CylindricalDiameter;
            ProjectedZone = gdtCheckOrientationToy?.ProjectedZone ?? null;
            ProjectedZoneOffsetDistance = gdtCheckOrientationToy?.ProjectedZoneOffsetDistance ?? null;
            CrossSectionCriteria = gdtCheckOrientationToy?.CrossSectionCriteria ?? null;
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            return base.ToString() +
                    $", ProjectedZone: {ProjectedZone?.ToString() ?? "null"}" +
                    $", ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance?.ToString() ?? "null"}" +
                $", ZoneType: {GDTZoneType}";
        }

        #endregion
        #endregion

        /////////////////////////////////////////
        //GDT STUFF
        /////////////////////////////////////////
        #region GDT Stuff

        public override void SetDefaultZoneTypeBasedOnBehavior(ConstructionBehavior beh)
        {
            // Example: a cylinder or circle behavior gives CylindricalDiameter, and any other
            // behavior, including null, gives Bilateral; unlike the composite true position check,
            // slots fall to Bilateral here.
            if (beh is ConeBehavior or
                        CylinderBehavior or
                        LineBehavior or
                        CircleBehavior or
                        EllipseBehavior)
            {
                GDTZoneType = GDTZoneType.CylindricalDiameter;
            }
            else
            {
                GDTZoneType = GDTZoneType.Bilateral;
            }
        }


        public override bool HasZoneType => true;

        public override bool SupportsDirection => true;

        public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method)
        {
            // The test is a case-sensitive substring match on method.ToString().
            if (method.ToString().Contains("ISO"))
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
