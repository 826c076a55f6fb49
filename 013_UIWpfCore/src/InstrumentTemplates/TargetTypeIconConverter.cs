/*
 * Chooses an icon resource for a measurement target from two bound values: values[0] is a
 * targetType and values[1] is a double tip radius. If either value has any other type, as when a
 * binding has not resolved yet, the result is BlankControlTemplate. The switch maps each listed
 * target type to one resource key, with several types sharing a key. Only the default reflector,
 * SCR5 and generic SMR cases read the radius. FindResource throws when a key is absent from the
 * application resources.
 */
using GARSALIA.Instruments;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UI.WpfCore.InstrumentTemplates
{
    public class TargetTypeIconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type tType, object parameter, CultureInfo culture)
        {
            // A boxed targetType is unpacked here. Null or DependencyProperty.UnsetValue fails the
            // pattern and returns the blank template.
            object val = values[0];
            targetType type;

            if (val is targetType vType)
                type = vType;
            else
                return Application.Current.FindResource("BlankControlTemplate");

            // The radius is checked before the switch, so a missing radius blanks the icon even
            // for types that never use it, such as tape.
            val = values[1];
            double tipRadius;

            if (val is double vTip)
                tipRadius = vTip;
            else
                return Application.Current.FindResource("BlankControlTemplate");

            switch (type)
            {
                case targetType.tt_reflector_default:
                case targetType.SCR5:
                case targetType.Generic_SMR:
                    // A radius below 0.249 picks the ruby tip icon: 0.1875 gives ProbeTipRuby,
                    // while 0.249 or 0.25 gives ProbeTip.
                    return Application.Current.FindResource(tipRadius < 0.249 ? "ProbeTipRuby" : "ProbeTip");

                case targetType.tt_6D_iprobe:
                    return Application.Current.FindResource("IntelliProbeIcon");

                case targetType.tt_6D_vprobe:
                    return Application.Current.FindResource("VProbeIcon");

                case targetType.tt_6D_tprobe:
                    return Application.Current.FindResource("TProbeIcon");

                case targetType.tt_6D_bprobe:
                case targetType.tt_6D_bprobe_plus:
                    return Application.Current.FindResource("BProbeIcon");

                // The basic TMac type and the four wrist and fusion head variants all show the
                // same TMac icon.
                case targetType.tt_6D_tmac_basic:
                case targetType.WristTActive:
                case targetType.WristTPassive:
                case targetType.FusionHeadActive:
                case targetType.FusionHeadPassive:
                    return Application.Current.FindResource("TMacIcon");

                case targetType.tt_linescanner_tscan:
                    return Application.Current.FindResource("TScanIcon");

                case targetType.tt_linescanner_LAS:
                    return Application.Current.FindResource("LASScannerIcon");

                case targetType.SensorHead:
                    return Application.Current.FindResource("SmartTrackSensorIcon");

                case targetType.Scanner:
                    return Application.Current.FindResource("Scanner");

                case targetType.LN_A1:
                    return Application.Current.FindResource("RsScannerIcon");

                case targetType.LN_A2:
                    return Application.Current.FindResource("RsSquaredScannerIcon");

                case targetType.tt_linescanner_faroarmscanner:
                    return Application.Current.FindResource("VelnonorArmScannerIcon");

                // Both reflectorless kinds share one icon.
                case targetType.ReflectorlessCorner:
                case targetType.tt_reflectorless:
                    return Application.Current.FindResource("ReflectorlessTargetIcon");

                case targetType.tt_tape:
                    return Application.Current.FindResource("TapeTargetIcon");

                // Generic_SMRS uses the same SMRonly key as Simulation_SMR and tt_toolingBall
                // below.
                case targetType.Generic_SMRS:
                    return Application.Current.FindResource("SMRonly");

                case targetType.tt_reflector_brr:
                    return Application.Current.FindResource("BrrIcon");

                case targetType.tt_reflector_rrr:
                    return Application.Current.FindResource("RedRingRetroIcon");

                case targetType.tt_reflector_tbr:
                    return Application.Current.FindResource("ToolingBallRetroIcon");

                case targetType.tt_reflector_cateye:
                    return Application.Current.FindResource("CatEyeRetroIcon");

                case targetType.tt_reflector_sce:
                    return Application.Current.FindResource("SuperCatEyeRetroIcon");

                case targetType.Simulation_SMR:
                case targetType.tt_toolingBall:
                    return Application.Current.FindResource("SMRonly");

                case targetType.tt_6D_Velnonor6Probe:
                    return Application.Current.FindResource("Velnonor6ProbeIcon");

                case targetType.tt_lineScanner_Kreon_Skyline:
                    return Application.Current.FindResource("KreonSkylineScannerIcon");

                case targetType.tt_lineScanner_Arm_As1:
                    return Application.Current.FindResource("ArmAs1ScannerIcon");

                case targetType.tt_lineScanner_Arm_As1xl:
                    return Application.Current.FindResource("ArmAs1XLScannerIcon");

                case targetType.tt_lineScanner_As1:
                    return Application.Current.FindResource("As1ScannerIcon");

                case targetType.tt_lineScanner_As1xl:
                    return Application.Current.FindResource("AS1XLScannerIcon");

                case targetType.tt_lineScannerPositioner_AP21:
                    return Application.Current.FindResource("AP21Icon");

                // tt_unknown and any enum value without a case of its own fall through to the
                // blank template instead of throwing.
                case targetType.tt_unknown:
                default:
                    return Application.Current.FindResource("BlankControlTemplate");
                   
            }
        }

        /// <summary>
        /// One-way only: binding back from an icon to the target type and radius throws
        /// NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
