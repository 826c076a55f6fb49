/*
 * Holds the extra data of a composite line profile check on top of GDTCheckComposite. It stores an
 * optional outer tolerance, one optional outer tolerance per lower tier, an optional cross-section
 * value and a direction that starts invalid. AddLowerTier appends to the per-tier list right after
 * the base call. Set copies these fields from another line profile. Scale, ToString and Dump each
 * run the base behaviour first and then handle the fields added here, and in Scale null values
 * stay null.
 */
using System.Collections.Generic;
using System.Linq;

using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    public class GDTCheckCompositeLineProfile : GDTCheckComposite
    {
        public double? OuterTolerance { get; set; }
        /// <summary>
        /// One entry per lower tier. AddLowerTier appends null right after the base call, so with
        /// only that path index i lines up with the i-th tier added.
        /// </summary>
        public List<double?> OuterToleranceLowerTiers { get; set; }

        public override void AddLowerTier()
        {
            base.AddLowerTier();
            OuterToleranceLowerTiers.Add(null);
        }

        public double? CrossSectionCriteria { get; set; }

        /// <summary>
        /// Starts as NVector3.Invalid. Until a valid vector is set, ToString and Dump print an
        /// empty string for it.
        /// </summary>
        public NVector3 Direction { get; set; } = NVector3.Invalid;

        public GDTCheckCompositeLineProfile()
        {
            OuterToleranceLowerTiers = new List<double?>();
        }

        /// <summary>
        /// Copy constructor: every value comes from Set, so the empty list made by the default
        /// constructor is not created here.
        /// </summary>
        public GDTCheckCompositeLineProfile(GDTCheckCompositeLineProfile source)
        {
            Set(source, null);
        }

        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            // Base fields are copied first. A source that is null or not a line profile then gives
            // null for both tolerances, the list and the cross-section value, and Invalid for
            // Direction.
            base.Set(source, reuseMgr);
            var sourceItem = source as GDTCheckCompositeLineProfile;
            Direction = sourceItem?.Direction ?? NVector3.Invalid;
            OuterTolerance = sourceItem?.OuterTolerance;
            // ToList builds a new list, so a later AddLowerTier or Scale on this copy leaves the
            // source's list untouched.
            OuterToleranceLowerTiers = sourceItem?.OuterToleranceLowerTiers?.ToList() ?? null;
            CrossSectionCriteria = sourceItem?.CrossSectionCriteria;
        }

        public override string ToString()
        {
            string fmt = DoubleFormatString;
            string directionStr = "";
            if (Direction.IsValid())
            {
                // Each component is formatted with DoubleFormatString and the three are joined by
                // commas, with x first.
                directionStr = Direction.x.ToString(fmt) + "," + Direction.y.ToString(fmt) + "," + Direction.z.ToString(fmt);
            }
            string strRet = base.ToString() + ", Direction: " + directionStr + ", OuterTolerance: " + (OuterTolerance?.ToString() ?? "null");
            if (OuterToleranceLowerTiers != null)
            {
                for (int i = 0; i < OuterToleranceLowerTiers.Count; ++i)
                {
                    // Tiers are written in list order, and a null tier prints as "null".
                    strRet += ", OuterToleranceLowerTier: " + (OuterToleranceLowerTiers[i]?.ToString() ?? "null");
                }
            }
            strRet += ", CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null");
            return strRet;
        }

        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            base.Scale(sLength, sAngle, reuseMgr);
            if (OuterTolerance != null)
            {
                // Example: 0.05 with sLength 25.4 becomes 1.27. sAngle is used only by the base
                // call.
                OuterTolerance = OuterTolerance * sLength;
            }
            if (OuterToleranceLowerTiers != null)
            {
                for (int i = 0; i < OuterToleranceLowerTiers.Count; ++i)
                {
                    if (OuterToleranceLowerTiers[i] != null)
                    {
                        OuterToleranceLowerTiers[i] = OuterToleranceLowerTiers[i] * sLength;
                    }
                }
            }

            if (CrossSectionCriteria != null)
            {
                CrossSectionCriteria = CrossSectionCriteria * sLength;
            }
        }

        public override void Dump(string indent, LogMethod logger)
        {
            string fmt = DoubleFormatString;
            base.Dump(indent, logger);
            // The fields of this class are logged three spaces deeper than the base lines.
            indent += "   ";
            string directionStr = "";
            if (Direction.IsValid())
            {
                directionStr = Direction.x.ToString(fmt) + "," + Direction.y.ToString(fmt) + "," + Direction.z.ToString(fmt);
            }
            logger(indent + "Direction: " + directionStr);
            logger(indent + "OuterTolerance: " + (OuterTolerance?.ToString() ?? "null"));
            if (OuterToleranceLowerTiers != null)
            {
                for (int i = 0; i < OuterToleranceLowerTiers.Count; ++i)
                {
                    logger(indent + "OuterToleranceLowerTier: " + (OuterToleranceLowerTiers[i]?.ToString() ?? "null"));
                }
            }
            logger(indent + "CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null"));
        }
    }
}
