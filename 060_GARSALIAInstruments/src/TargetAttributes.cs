using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    public static class TargetTypeExtensions
    {
        /// <summary>
        /// Line and area scanner kinds; new scanner kinds must be added here to be treated as
        /// scanners.
        /// </summary>
        public static bool IsScanner(this targetType targType)
        {
            return (targType == targetType.tt_linescanner_tscan
                || targType == targetType.tt_linescanner_LAS
                || targType == targetType.tt_linescanner_iscan
                || targType == targetType.tt_lineScanner_hexarmscanner
                || targType == targetType.tt_areascanner_zeus
                || targType == targetType.tt_linescanner_faroarmscanner
                || targType == targetType.tt_lineScanner_As1
                || targType == targetType.tt_lineScanner_Arm_As1
                || targType == targetType.tt_lineScanner_As1xl
                || targType == targetType.tt_lineScanner_Arm_As1xl);
        }

        /// <summary>
        /// Reflector kinds only.
        /// </summary>
        public static bool IsSMR(this targetType targType)
        {
            return (targType == targetType.tt_reflector_default || targType == targetType.tt_reflector_rrr || targType == targetType.tt_reflector_brr
                || targType == targetType.tt_reflector_tbr || targType == targetType.tt_reflector_mirror || targType == targetType.tt_reflector_cateye
                || targType == targetType.tt_reflector_sce || targType == targetType.tt_reflector_windowed);
        }

        /// <summary>
        /// Tooling balls and all reflectors take a radius.
        /// </summary>
        public static bool DoesTargetHaveSelectableRadius(this targetType targType)
        {
            return targType.IsSMR() || targType == targetType.tt_toolingBall;
        }
    }


    [BlurAttribute("TargetAttributes", 0)]
    public class TargetAttributes : IBlurSerializable
    {
        public targetType targType;
        public Boolean canAccommodateTooling;

        /// <summary>
        /// Write and read order must match.
        /// </summary>
        public void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            s.Write(targType);
            s.Write(canAccommodateTooling);
        }

        protected TargetAttributes(GARSALIA.Core.BlurSerializer s)
        {
            targType = s.Read<targetType>();
            canAccommodateTooling = s.ReadBool();
        }


        public bool IsScanner()
        {
            return targType.IsScanner();
        }

        public bool IsSMR()
        {
            return targType.IsSMR();
        }

        public TargetAttributes()
        {
            targType = targetType.tt_unknown;
            canAccommodateTooling = true;
        }

        public TargetAttributes(targetType _targType, Boolean canDoTooling = true)
        {
            targType = _targType;
            canAccommodateTooling = canDoTooling;
        }

        /// <summary>
        /// Shared mutable list; changes made at run time affect every later call to the filter
        /// below.
        /// </summary>
        public static readonly List<targetType> ListOfNeverSelectableTargetTypes = new List<targetType>
        {
            //Never callable for this app
            targetType.tt_unknown,              // Cannot select unknown target type in the target selection menu.
            targetType.tt_6D_tprobe,            // Cannot select a 6D touch probe to be used for spheremap.
            targetType.tt_6D_tmac_basic,        // Cannot select a 6D touch probe to be used for spheremap.
            targetType.tt_6D_tmac_extended,     // Cannot select a 6D touch probe to be used for spheremap.
            targetType.tt_6D_tmac_frame,        // Cannot select a 6D touch probe to be used for spheremap.
            targetType.tt_6D_tmac_inspect,      // Cannot select a 6D touch probe to be used for spheremap.
            targetType.tt_6D_tmac_multiface,    // Cannot select a 6D touch probe to be used for spheremap.
            targetType.tt_linescanner_tscan,    // Cannot select line scanner to be used for spheremap.
            targetType.tt_linescanner_LAS,      // Cannot select line scanner to be used for spheremap.
            targetType.tt_6D_iprobe,            // Cannot select a 6D TTP F (intelligent probe) to be used for spheremap.
            targetType.tt_6D_vprobe,            // Cannot select a 6D TTP M (versatile probe) to be used for spheremap.
            targetType.tt_linescanner_iscan,    // Cannot select a linescanner for iscan (a.k.a. arm scanner probing, interferometer as a scanner).
            targetType.tt_lineScanner_hexarmscanner,    // Cannot select a linescanner for hexarm scanner (a.k.a. arm scanner probing, interferometer as a scanner).
            targetType.tt_areascanner_zeus,     // Cannot select a areascanner for zeus (Zscan) scanner SDK.
            targetType.tt_linescanner_faroarmscanner,   // Cannot select a linescanner for faroarm scanner (a.k.a. arm scanner probing, interferometer as a scanner).
            targetType.tt_6D_Velnonor6Probe,       //Cannot select a 6DOF Velnonor arm probe to be used for spheremap (Probing).
            targetType.tt_lineScanner_Kreon_Skyline,     // Cannot select Kreon_Skyline Arm-based scanner
            targetType.tt_lineScanner_As1,                // Cannot select As1 Linescanner to be used for spheremap.
            targetType.tt_lineScanner_Arm_As1,            // Cannot select Arm_As1 Linescanner to be used for spheremap.
            targetType.tt_lineScanner_As1xl,              // Cannot select As1xl Linescanner to be used for spheremap.
            targetType.tt_lineScanner_Arm_As1xl,          // Cannot select As1xl Arm-based Linescanner to be used for spheremap.

        };

        /// <summary>
        ///     Can be seen + selected in the target selection menu
        /// </summary>
        public static List<targetType> SelectableTargetsFilteringOutNeverSelectable =>
            Enum.GetValues(typeof(targetType))
                .OfType<targetType>()
                .Where(target => !ListOfNeverSelectableTargetTypes.Contains(target))
                .ToList();
    }
}
