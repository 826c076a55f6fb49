/*
 * Declares targetType, whose members name kinds of probe, reflector, scanner and other measurement
 * targets. The first 39 members take the implicit values 0 through 38, and the later members have
 * explicit numbers with gaps.
 */
namespace GARSALIA.Instruments
{
    // Generated from GARSALIA C# native source!
    public enum targetType
    {
        tt_unknown,
        tt_probe_default,
        tt_reflector_default,
        tt_reflector_rrr,
        tt_reflector_brr,
        tt_reflector_tbr,
        tt_reflector_mirror,
        tt_reflector_cateye,
        tt_reflector_sce,
        tt_toolingBall,
        tt_6D_tprobe,
        tt_6D_bprobe,
        tt_6D_tmac_basic,
        tt_6D_tmac_extended,
        tt_6D_tmac_frame,
        tt_6D_tmac_inspect,
        tt_6D_tmac_multiface,
        tt_linescanner_tscan,
        tt_linescanner_LAS,
        tt_6D_iprobe,
        tt_6D_vprobe,
        tt_linescanner_iscan,
        tt_activetarget_minime,
        tt_lineScanner_hexarmscanner,
        tt_areascanner_zeus,
        tt_linescanner_faroarmscanner,
        tt_probe_dynamicprobetip,
        tt_reflectorless,
        tt_tape,
        tt_reflector_windowed,
        tt_6D_Velnonor6Probe,
        tt_lineScanner_Kreon_Skyline,
        tt_lineScanner_As1,
        tt_lineScanner_Arm_As1,
        tt_lineScannerPositioner_AP21,
        tt_6D_bprobe_plus,
        tt_lineScanner_As1xl,
        tt_lineScanner_Arm_As1xl,
        tt_ZG_MarvelScan,
        /// <summary>
        /// Numbering is explicit from here on: tt_ZG_MarvelScan above is 38 and this member is 39,
        /// then 40 is skipped and numbering resumes at 41. Adding a member anywhere above this line
        /// would give tt_ZG_MarvelScan the value 39, the same as fixedProbe.
        /// </summary>
        fixedProbe = 39,
        scanningAndFixedProbe = 41,
        scanningAndStandardProbe = 42,
        standardProbe = 43,
        TrackerTargetSocket = 44,
        ttPANORAMA = 45,
        ttTOOLING_BALL_8_0_TERMINATION = 46,
        SCR5 = 47,
        Generic_SMR = 48,
        Generic_SMRS = 49,
        Simulation_SMR = 50,
        WristTActive = 51,
        WristTPassive = 52,
        FusionHeadActive = 53,
        FusionHeadPassive = 54,
        SensorHead = 55,
        Scanner = 56,
        LN_A1 = 57,
        LN_A2 = 58,
        ReflectorlessCorner = 59
    }
}
