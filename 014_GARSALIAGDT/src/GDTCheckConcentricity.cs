/*
 * Extends GDTCheckBasicTolWithMatMod with an optional projected zone length and offset and an
 * optional cross-section value. It also adds a zone type that may only be Cylindrical or None and
 * starts as None. Set copies these from another concentricity check and otherwise clears them.
 * Scale multiplies the non-null lengths by the length factor after the base scaling. ToString and
 * Dump append the fields, leaving out the offset when it is null and the zone type when it is
 * None.
 */
using System;
using System.Collections.Generic;

using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    public class GDTCheckConcentricity : GDTCheckBasicTolWithMatMod, IHaveGDTZoneType, IHaveProjectedZone
    {
        public double? ProjectedZone { get; set; }
        public double? ProjectedZoneOffsetDistance { get; set; }
        public double? CrossSectionCriteria { get; set; }

        /// <summary>
        /// The list is rebuilt on every read, and the setter checks each assignment against it.
        /// </summary>
        public List<GDTZoneType> AvailableZoneTypes => new List<GDTZoneType>()
        {
            GDTZoneType.Cylindrical,
            GDTZoneType.None,
        };
        private GDTZoneType _gdtZoneType = GDTZoneType.None;
        public GDTZoneType GDTZoneType
        {
            get => _gdtZoneType;
            set
            {
                // Spherical, Planar or any other type not listed throws InvalidOperationException
                // here.
                if (!AvailableZoneTypes.Contains(value))
                {
                    throw new InvalidOperationException();
                }
                _gdtZoneType = value;
            }
        }

        public GDTCheckConcentricity()
        {
            
        }
        
        public GDTCheckConcentricity(GDTCheckConcentricity source)
        {
            Set(source, null);
        }
        
        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            base.Set(source, reuseMgr);
            var sourceItem = source as GDTCheckConcentricity;
            ProjectedZone = sourceItem?.ProjectedZone;
            ProjectedZoneOffsetDistance = sourceItem?.ProjectedZoneOffsetDistance;
            CrossSectionCriteria = sourceItem?.CrossSectionCriteria;
            // A null source, or one of another type, assigns None, which the setter accepts.
            GDTZoneType = sourceItem?.GDTZoneType ?? GDTZoneType.None;
        }

        public override string ToString()
        {
            // ProjectedZone and CrossSectionCriteria always appear, as "null" when unset; the
            // offset and the zone type are omitted when null or None.
            return base.ToString() + ", ProjectedZone: " + (ProjectedZone?.ToString() ?? "null")
                + (ProjectedZoneOffsetDistance != null ? $", ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}" : "")
                + ", CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null")
                + (GDTZoneType != GDTZoneType.None ? $", GDTZoneType: {GDTZoneType}" : "");
        }
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            base.Scale(sLength, sAngle, reuseMgr);
            if (ProjectedZone != null)
            {
                ProjectedZone = ProjectedZone * sLength;
            }
            // Example: an offset of 2 with sLength 0.5 becomes 1. The zone type is not touched by
            // scaling.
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
            logger(indent + "ProjectedZone: " + (ProjectedZone?.ToString() ?? "null"));
            if (ProjectedZoneOffsetDistance != null)
            {
                logger(indent + $"ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}");
            }
            logger(indent + "CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null"));
            // Matches ToString in logging the zone type only when it is not None.
            if (GDTZoneType != GDTZoneType.None)
            {
                logger(indent + $"ZoneType: {GDTZoneType}");
            }
        }
    }
}
