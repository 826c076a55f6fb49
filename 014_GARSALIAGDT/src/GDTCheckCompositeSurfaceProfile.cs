/*
 * Holds the outer tolerance data of a composite surface profile check: an optional outer tolerance
 * and a list of optional per-lower-tier outer tolerances. The list is kept alongside the base
 * class tiers. An instance can be copied from another surface profile through Set, or built from a
 * composite line profile, in which case only the base fields and the two outer tolerance fields
 * carry over. Scale multiplies the set tolerances by the length factor, and ToString and Dump
 * append these fields after the base output.
 */
using System.Collections.Generic;
using System.Linq;

using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    public class GDTCheckCompositeSurfaceProfile : GDTCheckComposite
    {
        public double? OuterTolerance { get; set; }
        public List<double?> OuterToleranceLowerTiers { get; set; }

        public override void AddLowerTier()
        {
            base.AddLowerTier();
            // Appends null after the base call, keeping one entry per tier added this way.
            OuterToleranceLowerTiers.Add(null);
        }

        public GDTCheckCompositeSurfaceProfile()
        {
            OuterToleranceLowerTiers = new List<double?>();
        }

        /// <summary>
        /// The source is a line profile, so Set finds no surface profile fields; the outer
        /// tolerances are copied from the line profile's own.
        /// </summary>
        public GDTCheckCompositeSurfaceProfile(GDTCheckCompositeLineProfile source)
        {
            // Set runs first because it nulls both outer tolerance fields for a source that is not
            // a surface profile; the next two lines then overwrite them.
            Set(source, null);
            OuterTolerance = source?.OuterTolerance;
            // Unlike Set, a missing source or list gives an empty list here, so AddLowerTier can
            // append straight away.
            OuterToleranceLowerTiers = source?.OuterToleranceLowerTiers?.ToList() ?? new List<double?>();
        }

        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            base.Set(source, reuseMgr);
            var sourceItem = source as GDTCheckCompositeSurfaceProfile;
            OuterTolerance = sourceItem?.OuterTolerance;
            // ToList gives a separate list, so the copy and the source change independently. The
            // list is null when the source is not a surface profile.
            OuterToleranceLowerTiers = sourceItem?.OuterToleranceLowerTiers?.ToList() ?? null;
        }

        public override string ToString()
        {
            string fmt = DoubleFormatString;
            string strRet = base.ToString() + ", OuterTolerance: " + (OuterTolerance?.ToString() ?? "null");
            if (OuterToleranceLowerTiers != null)
            {
                for (int i = 0; i < OuterToleranceLowerTiers.Count; ++i)
                {
                    // Entries print with the default double ToString, and nulls as "null".
                    strRet += ", OuterToleranceLowerTier: " + (OuterToleranceLowerTiers[i]?.ToString() ?? "null");
                }
            }
            return strRet;
        }
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            base.Scale(sLength, sAngle, reuseMgr);
            if (OuterTolerance != null)
            {
                OuterTolerance = OuterTolerance * sLength;
            }
            if (OuterToleranceLowerTiers != null)
            {
                for (int i = 0; i < OuterToleranceLowerTiers.Count; ++i)
                {
                    if (OuterToleranceLowerTiers[i] != null)
                    {
                        // Null tier entries are skipped. Example: tiers [0.1, null] with sLength 2
                        // become [0.2, null].
                        OuterToleranceLowerTiers[i] = OuterToleranceLowerTiers[i] * sLength;
                    }
                }
            }
        }
        public override void Dump(string indent, LogMethod logger)
        {
            string fmt = DoubleFormatString;
            base.Dump(indent, logger);
            // These fields are logged three spaces deeper than the base lines.
            indent += "   ";
            logger(indent + "OuterTolerance: " + (OuterTolerance?.ToString() ?? "null"));
            if (OuterToleranceLowerTiers != null)
            {
                for (int i = 0; i < OuterToleranceLowerTiers.Count; ++i)
                {
                    logger(indent + "OuterToleranceLowerTier: " + (OuterToleranceLowerTiers[i]?.ToString() ?? "null"));
                }
            }
        }
    }
}
