using GARSALIA.Instruments;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UI.WpfCore.InstrumentTemplates
{
    /// <summary>
    /// Picks an icon template for a target from two bound values: the target type first, then the
    /// tip radius. Anything unrecognised gets the blank template.
    /// </summary>
    public class TargetTypeIconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type tType, object parameter, CultureInfo culture)
        {
            // Reads values[0] and values[1] directly, so the binding must always supply at least
            // two values or this throws.
            object val = values[0];
            targetType type;

            if (val is targetType vType)
                type = vType;
            else
                return Application.Current.FindResource("BlankControlTemplate");

            // The radius matters only for the SMR group below, but it is still required for every
            // type. A non-double radius blanks every icon.
            val = values[1];
            double tipRadius;

            if (val is double vTip)
                tipRadius = vTip;
            else
                return Application.Current.FindResource("BlankControlTemplate");

            switch (type)
            {
                case targetType.SMR:
                case targetType.SCR5:
                case targetType.Generic_SMR:
                    // Radii under 0.249 use the ruby tip icon. The cut sits just under a quarter,
                    // so a radius of exactly 0.25 still gets the plain tip.
                    return Application.Current.FindResource(tipRadius < 0.249 ? "ProbeTipRuby" : "ProbeTip");

                case targetType.IntelliProbe:
                    return Application.Current.FindResource("IntelliProbeIcon");

                case targetType.VProbe:
                    return Application.Current.FindResource("VProbeIcon");

                case targetType.T_Probe:
                    return Application.Current.FindResource("TProbeIcon");

                case targetType.B_Probe:
                case targetType.T_Scan_B_Probe:
                    return Application.Current.FindResource("BProbeIcon");

                case targetType.TMAC:
                case targetType.WristTActive:
                case targetType.WristTPassive:
                case targetType.FusionHeadActive:
                case targetType.FusionHeadPassive:
                    return Application.Current.FindResource("TMacIcon");

                case targetType.TScanner:
                    return Application.Current.FindResource("TScanIcon");

                case targetType.LAS_SCANNER:
                    return Application.Current.FindResource("LASScannerIcon");

                case targetType.SensorHead:
                    return Application.Current.FindResource("SmartTrackSensorIcon");

                case targetType.Scanner:
                    return Application.Current.FindResource("Scanner");

                case targetType.LN_A1:
                    return Application.Current.FindResource("RsScannerIcon");

                case targetType.LN_A2:
                    return Application.Current.FindResource("RsSquaredScannerIcon");

                case targetType.AP35:
                    return Application.Current.FindResource("VelnonorArmScannerIcon");

                case targetType.ReflectorlessCorner:
                case targetType.ReflectorlessSurface:
                    return Application.Current.FindResource("ReflectorlessTargetIcon");

                case targetType.TapeTarget:
                    return Application.Current.FindResource("TapeTargetIcon");

                // Same template as Simulation_SMR and Tooling_Ball further down.
                case targetType.Generic_SMRS:
                    return Application.Current.FindResource("SMRonly");

                case targetType.BRR:
                    return Application.Current.FindResource("BrrIcon");

                case targetType.Simulation_RedRingRetro:
                    return Application.Current.FindResource("RedRingRetroIcon");

                case targetType.Simulation_ToolingBall:
                    return Application.Current.FindResource("ToolingBallRetroIcon");

                case targetType.Simulation_CatEyeRetro:
                    return Application.Current.FindResource("CatEyeRetroIcon");

                case targetType.Simulation_SuperCatEyeRetro:
                    return Application.Current.FindResource("SuperCatEyeRetroIcon");

                case targetType.Simulation_SMR:
                case targetType.Tooling_Ball:
                    return Application.Current.FindResource("SMRonly");

                case targetType.VelnonorArm_6Point:
                    return Application.Current.FindResource("Velnonor6ProbeIcon");

                case targetType.Kreon_Skyline_Sim:
                    return Application.Current.FindResource("KreonSkylineScannerIcon");

                case targetType.LN_A1_Arm:
                    return Application.Current.FindResource("ArmAs1ScannerIcon");

                case targetType.LN_A1XL_Arm:
                    return Application.Current.FindResource("ArmAs1XLScannerIcon");

                case targetType.LN_A1_Freedom:
                    return Application.Current.FindResource("As1ScannerIcon");

                case targetType.LN_A1XL_Freedom:
                    return Application.Current.FindResource("AS1XLScannerIcon");

                case targetType.AP21:
                    return Application.Current.FindResource("AP21Icon");

                // FindResource throws if a key is missing, so every key named here must exist in
                // application resources.
                case targetType.None:
                default:
                    return Application.Current.FindResource("BlankControlTemplate");
                   
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
