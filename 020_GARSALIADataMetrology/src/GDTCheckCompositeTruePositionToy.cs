/*
 * Composite true position check that adds several values to the composite check: a restricted zone
 * type, a cross-section criteria, material modifiers for both tiers, and an optional projected
 * zone with an offset distance. The zone type is limited to three values and can be picked from
 * the feature's construction behavior. Saving always writes the current layout, while the reading
 * constructor also accepts schema 0 and 1 data by skipping or omitting fields. The cross-section
 * criteria is accepted only for evaluation methods whose text contains ISO.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Schema 1 dropped a trailing nullable bool from the saved data; schema 2 added
    /// ProjectedZoneOffsetDistance at the end.
    /// </summary>
    [Blur("GDTCheckCompositeTruePositionToy", 2)]
    public class GDTCheckCompositeTruePositionToy : GDTCheckCompositeToy, IHaveGDTZoneType, IHaveGDTCrossSectionCriteria, IHaveProjectedZone
    {
        /// <summary>
        /// Shared by every instance; the first entry, CylindricalDiameter, is the zone type a new
        /// check starts with.
        /// </summary>
        private static readonly List<GDTZoneType> _availableZoneTypes = new()
        {
            GDTZoneType.CylindricalDiameter,
            GDTZoneType.SphericalDiameter,
            GDTZoneType.Bilateral,
        };

        public List<GDTZoneType> AvailableZoneTypes => _availableZoneTypes;

        private GDTZoneType _gdtZoneType;

        public GDTZoneType GDTZoneType
        {
            get => _gdtZoneType;
            set
            {
                // Any value outside the three listed throws, so callers must pick from
                // AvailableZoneTypes.
                if (!AvailableZoneTypes.Contains(value))
                {
                    throw new System.InvalidOperationException();
                }
                _gdtZoneType = value;
            }
        }

        /// <summary> Cross Section Criteria (null if not used) </summary>
        public double? CrossSectionCriteria { get; set; }

        private GDTMatMod mod;
        private GDTMatMod modLowerTier;

        /////////////////////////////////////////
        // IO
        /////////////////////////////////////////
        #region IO

        public override void Serialize(BlurSerializer s)
        {
            // The write order must match the reading constructor: zone type, criteria, mod, lower
            // tier mod, projected zone, projected zone offset distance.
            base.Serialize(s);
            s.Write(_gdtZoneType);
            s.Write(CrossSectionCriteria);
            s.Write(mod);
            s.Write(modLowerTier);
            s.Write(ProjectedZone);
            s.Write(ProjectedZoneOffsetDistance);
        }

        protected GDTCheckCompositeTruePositionToy(BlurSerializer s) : base(s)
        {
            // The field is set directly here, so a stored zone type does not pass through the
            // setter's check.
            _gdtZoneType = s.Read<GDTZoneType>();
            CrossSectionCriteria = s.ReadNullable<double>();
            mod = s.Read<GDTMatMod>();
            modLowerTier = s.Read<GDTMatMod>();
            ProjectedZone = s.ReadNullable<double>();
            // Schema 0 data has an extra nullable bool after ProjectedZone; it is read only to
            // move past it and is then dropped.
            if (s.GetSavedSchema(this) < 1)
            {
                s.ReadNullable<bool>();
            }
            // For schema 0 and 1 data, the offset distance is not present and stays null.
            if (s.GetSavedSchema(this) >= 2)
            {
                ProjectedZoneOffsetDistance = s.ReadNullable<double>();
            }
        }

        public override string DescriptiveName => Strings.Composite_True_Position;

        public double? ProjectedZone { get; set; }

        public double? ProjectedZoneOffsetDistance { get; set; }

        public GDTMatMod Mod
        {
            get => mod;
            set => mod = value;
        }

        public GDTMatMod ModLowerTier
        {
            get => modLowerTier;
            set => modLowerTier = value;
        }

        #endregion

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code
        public GDTCheckCompositeTruePositionToy()
        {
            _gdtZoneType = AvailableZoneTypes.First();
        }

        public GDTCheckCompositeTruePositionToy(GDTCheckCompositeTruePositionToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            GDTCheckCompositeTruePositionToy gdtCheckCompositeTruePositionToy = source as GDTCheckCompositeTruePositionToy;

            // These fallbacks apply when source is not a composite true position check:
            // cylindrical zone, RFS modifiers on both tiers, and null for the three optional
            // doubles. The zone type goes through the checking setter, and the fallback value is
            // always in the allowed list.
            GDTZoneType = gdtCheckCompositeTruePositionToy?.GDTZoneType ?? GDTZoneType.CylindricalDiameter;
            Mod = gdtCheckCompositeTruePositionToy?.Mod ?? GDTMatMod.RFS;
            ModLowerTier = gdtCheckCompositeTruePositionToy?.ModLowerTier ?? GDTMatMod.RFS;
            ProjectedZone = gdtCheckCompositeTruePositionToy?.ProjectedZone ?? null;
            ProjectedZoneOffsetDistance = gdtCheckCompositeTruePositionToy?.ProjectedZoneOffsetDistance ?? null;
            CrossSectionCriteria = gdtCheckCompositeTruePositionToy?.CrossSectionCriteria ?? null;
        }

        public override string ToString()
        {
            return base.ToString() +
                $", ZoneType: {GDTZoneType}" +
                $", Mod: {Mod}" +
                $", ModLowerTier: {ModLowerTier}" +
                $", ProjectedZone: {ProjectedZone?.ToString() ?? "null"}" +
                $", ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance?.ToString() ?? "null"}" +
                $", CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}";
        }

        public override void SetDefaultZoneTypeBasedOnBehavior(ConstructionBehavior beh)
        {
            // Example: a slot or circle behavior gives CylindricalDiameter, a sphere gives
            // SphericalDiameter, and any other behavior, including null, gives Bilateral.
            if (beh is ConeBehavior or
                        CylinderBehavior or
                        LineBehavior or
                        CircleBehavior or
                        EllipseBehavior or
                        SlotBehavior)
            {
                GDTZoneType = GDTZoneType.CylindricalDiameter;
            }
            else if (beh is SphereBehavior)
            {
                GDTZoneType = GDTZoneType.SphericalDiameter;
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
            // A case-sensitive substring test on method.ToString(): any method whose text contains
            // ISO enables the criteria, and all others reject it.
            if (method.ToString().Contains("ISO"))
            {
                return true;
            }

            return false;
        }

        #endregion


    }
}
