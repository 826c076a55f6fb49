/*
 * Describes a composite true position check. Its zone type is limited to cylindrical, spherical or
 * planar. It also holds an optional projected zone length and offset, a GDTMatMod value Mod with
 * one more per lower tier in ModLowerTiers, an optional cross-section value and a direction. The
 * zone type setter rejects any value outside AvailableZoneTypes, so every assignment through the
 * property, including those in Set, is checked. Set copies from another true position check or,
 * for any other source, resets to fixed defaults. Scale multiplies the three length values by the
 * length factor, and ToString and Dump list the fields after the base output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    public class GDTCheckCompositeTruePosition : GDTCheckComposite, IHaveGDTZoneType, IHaveProjectedZone
    {
        private GDTZoneType _gdtZoneType;

        /// <summary>
        /// A new list is built on every read, and the setter below calls Contains on it for each
        /// assignment.
        /// </summary>
        public List<GDTZoneType> AvailableZoneTypes => new List<GDTZoneType>()
        {
            GDTZoneType.Cylindrical,
            GDTZoneType.Spherical,
            GDTZoneType.Planar,
        };
        
        public GDTZoneType GDTZoneType
        {
            get => _gdtZoneType;
            set
            {
                // Throws InvalidOperationException for any type not in the list; for example,
                // assigning GDTZoneType.None fails here.
                if (!AvailableZoneTypes.Contains(value))
                {
                    throw new InvalidOperationException();
                }
                _gdtZoneType = value;
            }
        }
        public double? ProjectedZone { get; set; }
        public double? ProjectedZoneOffsetDistance { get; set; }
        public GDTMatMod Mod { get; set; }
        public List<GDTMatMod> ModLowerTiers { get; set; }

        public override void AddLowerTier()
        {
            base.AddLowerTier();
            // Each tier added here gets GDTMatMod.None, so ModLowerTiers[i] pairs with the i-th
            // tier added this way.
            ModLowerTiers.Add(GDTMatMod.None);
        }

        public double? CrossSectionCriteria { get; set; }

        public NVector3 Direction { get; set; } = NVector3.Invalid;

        public GDTCheckCompositeTruePosition()
        {
            
            // Planar is written to the backing field directly, which skips the setter's check.
            _gdtZoneType = GDTZoneType.Planar;
            ModLowerTiers = new List<GDTMatMod>();
        }

        public GDTCheckCompositeTruePosition(GDTCheckCompositeTruePosition source)
        {
            // Copy constructor: values come only from Set, so ModLowerTiers is a copy of the
            // source's list, not a fresh empty one.
            Set(source, null);
        }

        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            base.Set(source, reuseMgr);
            var sourceItem = source as GDTCheckCompositeTruePosition;
            if (sourceItem != null)
            {
                GDTZoneType = sourceItem.GDTZoneType;
                Mod = sourceItem.Mod;
                // ToList gives this object its own list of modifiers, separate from the source's.
                ModLowerTiers = sourceItem.ModLowerTiers?.ToList() ?? null;
                ProjectedZone = sourceItem.ProjectedZone;
                ProjectedZoneOffsetDistance = sourceItem.ProjectedZoneOffsetDistance;
                CrossSectionCriteria = sourceItem.CrossSectionCriteria;
                Direction = sourceItem.Direction;
            }
            else
            {
                // Defaults for a null source or one of another type: zone type Cylindrical (not
                // the constructor's Planar), no modifier and no tier list.
                GDTZoneType = GDTZoneType.Cylindrical;
                Mod = GDTMatMod.None;
                ModLowerTiers = null;
                ProjectedZone = null;
                ProjectedZoneOffsetDistance = null;
                CrossSectionCriteria = null;
                Direction = NVector3.Invalid;
            }
        }

        public override string ToString()
        {
            // Zone type, ProjectedZone and ProjectedZoneOffsetDistance are left out when None or
            // null, while Mod, CrossSectionCriteria and Direction always print; tier modifiers
            // follow at the end.
            string strRet = base.ToString() + (GDTZoneType != GDTZoneType.None ? $", ZoneType: {GDTZoneType}" : "")
                + (ProjectedZone != null ? $", ProjectedZone: {ProjectedZone}" : "")
                + (ProjectedZoneOffsetDistance != null ? $", ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}" : "")
                + $", Mod: {Mod}" + ", CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null")
                + $", Direction: {Direction}";
            if (ModLowerTiers != null)
            {
                for (int i = 0; i < ModLowerTiers.Count; ++i)
                {
                    strRet += $", ModLowerTier: {ModLowerTiers[i]}";
                }
            }
            return strRet;
        }

        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            base.Scale(sLength, sAngle, reuseMgr);
            // Only the three length values change; Mod, ModLowerTiers, zone type and Direction
            // stay as they are. Example: ProjectedZone 10 with sLength 0.5 becomes 5.
            if (ProjectedZone != null)
            {
                ProjectedZone = ProjectedZone * sLength;
            }
            if (ProjectedZoneOffsetDistance != null)
            {
                ProjectedZoneOffsetDistance = ProjectedZoneOffsetDistance * sLength;
            }
            if (CrossSectionCriteria != null)
            {
                CrossSectionCriteria = CrossSectionCriteria * sLength;
            }
        }

        public override void Dump(string indent, LogMethod logger)
        {
            base.Dump(indent, logger);
            indent += "   ";
            // Unlike ToString, the zone type is always logged here.
            logger(indent + "ZoneType: " + GDTZoneType);
            if (ProjectedZone != null)
            {
                logger(indent + $"ProjectedZone: {ProjectedZone}");
            }
            if (ProjectedZoneOffsetDistance != null)
            {
                logger(indent + $"ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}");
            }
            logger(indent + "Mod: " + Mod);
            logger(indent + "CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null"));
            logger(indent + "Direction: " + Direction);
            if (ModLowerTiers != null)
            {
                for (int j = 0; j < ModLowerTiers.Count; ++j)
                {
                    logger(indent + "ModLowerTier: " + ModLowerTiers[j]);
                }
            }
        }
    }
}
