/*
 * Turns the state of a GDT editor view model into strings that a symbol font draws as a feature
 * control frame, and formats form-check values with their matching glyph. Glyph lookups go through
 * GdtGlyph.Glyphs, using the runtime type name of a check. Each getter for tolerance, material
 * modifier, projected zone, unequal disposition or datums reads one part of the editor. When that
 * part is hidden it returns an empty string, '\0' or a false flag, so a caller can build a frame
 * piece by piece, and the lower-tier variants read the composite wrappers. AddTopBottomBars then
 * pads a text with the bar characters that draw the frame's top and bottom edges.
 */
using System;
using System.Linq;
using System.Text;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.DisplayProperties;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using static GARSALIA.Core.StringUtilities;

// ReSharper disable InconsistentNaming
namespace UI.BusinessLogic.Helpers {
    public static class GDTStringFormatHelper {
        /// <summary>
        /// A plain space, returned for zone types that draw no symbol, unlike '\0', which means an
        /// unknown value.
        /// </summary>
        public const char None = ' ';
        public const char MaximumMaterialCondition = 'Ì';
        public const char LeastMaterialCondition = 'Ë';
        public const char UnequallyDisposedSymbol = 'Ó';
        public const string IsoUnequallyDisposedSymbol = "UZ";
        public const char PlusMinus = '±';
        public const char SpacerWithTopBottomLines = 'ç';
        public const char EighthSpace = 'î';
        public const char HalfSpace = 'ì';
        public const char ModifierSpace = 'ï';
        public const char ThreeForthsSpace = 'ë';
        public const char FullSpace = 'ê';
        public const char FrameStart = '{';
        public const char FrameDivider = '|';
        public const char FrameEnd = '}';
        public const char FrameTopBottomBarsLong = '~';
        public const char FrameTopBottomBarsShort = '`';
        public const char Frame2StartTop = 'Ý';
        public const char Frame2StartBottom = 'ä';
        public const char Frame2MainSymbolCloseTop = 'Þ';
        public const char Frame2MainSymbolCloseBottom = 'å';
        /// <summary>
        /// AddTopBottomBars appends a bar character after every character in this set; characters
        /// outside it, such as '*', get no bar from the first pass.
        /// </summary>
        private const string CharactersRequiringTopBottomBars = "-,.0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Uses the runtime type's name as the key, so the check class must share its name with a
        /// glyph field; any other name makes the dictionary indexer throw.
        /// </summary>
        public static GdtGlyph GetGdtGlyph(GDTCheckToy checkToy) {
            var name = checkToy.GetType().Name;
            return GdtGlyph.Glyphs[name];
        }

        /// <summary>
        /// Square and width zones return a space, while any value not listed falls through to '\0'.
        /// </summary>
        public static char GetCharForZoneType(GDTZoneType zoneType) {
            switch (zoneType) {
                case GDTZoneType.DIAMETER:
                    return GdtGlyph.Diameter;
                case GDTZoneType.SQUARE:
                    return None;
                case GDTZoneType.WIDTH:
                    return None;
                case GDTZoneType.SPHERE:
                    return GdtGlyph.SphericalDiameter;
            }

            return '\0';
        }

        /// <summary>
        /// Any modifier other than MMC and LMC yields '\0', which callers treat as no modifier.
        /// </summary>
        public static char GetMaterialModifierChar(GDTMatMod matMod) {
            switch (matMod) {
                case GDTMatMod.MMC:
                    return MaximumMaterialCondition;
                case GDTMatMod.LMC:
                    return LeastMaterialCondition;
            }

            return '\0';
        }

        /// <summary>
        /// The out value stays empty unless the composite wrapper is visible, and the method
        /// returns true in every case.
        /// </summary>
        public static bool GetLowerTierTolerance(GDTViewModel editor, out string lowerTolerance) {
            lowerTolerance = "";
            if (editor.CheckCompositeGDTWrapper.IsVisible)
                lowerTolerance = GetToleranceInDisplay(
                    editor.CheckCompositeGDTWrapper
                          .CreateToleranceDisplayFactory()
                );
            return true;
        }

        private static string GetToleranceInDisplay(UI.Interfaces.Tolerance.IHaveToleranceLabel createsLabel)
            => createsLabel.GetToleranceStringInDisplayUnits();

        /// <summary>
        /// Fills main from the tolerance wrapper first; when the dimension control is visible, its
        /// branches then overwrite main or fill the plus and minus parts. The return value is true
        /// only when at least one of the three outputs holds non-whitespace text.
        /// </summary>
        public static bool GetMainTol(GDTViewModel editor, out string main, out string plusTol, out string minusTol) {
            main = "";
            plusTol = "";
            minusTol = "";

            if (editor.ToleranceAndMaterialModifierGdtWrapper.IsVisible) {
                main = GetToleranceInDisplay(
                    editor.ToleranceAndMaterialModifierGdtWrapper
                          .CreateToleranceDisplayFactory()
                );
            }

            if (editor.DimensionControlWrapper.IsVisible) {
                // Not Using Any Tolerance
                if (!editor.DimensionControlWrapper.UsingPlusMinus.BuildingValue &&
                    !editor.DimensionControlWrapper.UsingPlusMinusWithoutNominal.BuildingValue &&
                    !editor.DimensionControlWrapper.UsingTolLimit.BuildingValue) {
                    // This returns at once and replaces any tolerance text already set in main.
                    main = "*";
                    return true;
                }

                // TolLimit
                if (editor.DimensionControlWrapper.DimensionTolLimitGDTWrapper.IsVisible) {
                    // For example, limits 9.9 and 10.1 give "9.9 - 10.1".
                    main = editor.DimensionControlWrapper.DimensionTolLimitGDTWrapper.Low.BindableText + " - " +
                           editor.DimensionControlWrapper.DimensionTolLimitGDTWrapper.High.BindableText;
                    return true;
                }

                // PlusMinus
                LengthValue plus = editor.DimensionControlWrapper.DimensionTolPlusMinusNoNominalWrapper.Plus;
                LengthValue minus = editor.DimensionControlWrapper.DimensionTolPlusMinusNoNominalWrapper.Minus;

                // With a nominal shown, equal plus and minus collapse into one string, so nominal
                // 10 and plus 0.1 give "10" + PlusMinus + "0.1"; unequal values go to separate
                // plus and minus strings.
                if (editor.DimensionControlWrapper.DimensionTolPlusMinusNoNominalWrapper.Nominal.IsVisible) {
                    LengthValue nominal = editor.DimensionControlWrapper.DimensionTolPlusMinusNoNominalWrapper.Nominal;

                    if (minus.BuildingValue.IsEqualWithinTolerance(plus.BuildingValue)) {
                        main =
                            nominal.BindableText + PlusMinus +
                            plus.BindableText;
                    } else {
                        main = nominal.BindableText;
                        plusTol = "+" + plus.BindableText;

                        // The minus text gets a leading "-" only when the minus value is zero
                        // within tolerance; otherwise its bound text is used as it stands.
                        if (minus.BuildingValue.IsEqualWithinTolerance(0)) {
                            minusTol += "-";
                        }

                        minusTol += minus.BindableText;
                    }
                } else {
                    // Without a nominal, the plus and minus texts are used unprefixed, and main
                    // keeps whatever the tolerance wrapper gave it.
                    plusTol = plus.BindableText;
                    minusTol = minus.BindableText;
                }
            }

            return !string.IsNullOrWhiteSpace(main) || !string.IsNullOrWhiteSpace(plusTol) ||
                   !string.IsNullOrWhiteSpace(minusTol);
        }


        public static (bool isVisible, string udGlyphToUse, string udTolStr)
            GetUnequallyDisposedToleranceString(
                GDTViewModel vm,
                bool getLowerTier) {
            // The tier's IsIso flag picks the two-letter ISO text or the single symbol; this is
            // set before any early return, so callers get a glyph even when isVisible is false.
            var glyphToUse = (getLowerTier
                                 ? vm.UnequallyDisposedCompositeWrapper.IsIso
                                 : vm.UnequallyDisposedWrapper.IsIso)
                                 ? IsoUnequallyDisposedSymbol
                                 : UnequallyDisposedSymbol.ToString();

            var res = (isVisible: false, udGlyphToUse: glyphToUse, udTolStr: "");

            // This visibility test accepts either wrapper, whichever tier was requested.
            if (!vm.UnequallyDisposedWrapper.IsVisible && !vm.UnequallyDisposedCompositeWrapper.IsVisible)
                return res;

            var isUsingOuterTol = getLowerTier
                                     ? vm.UnequallyDisposedCompositeWrapper.GetUsingOuterToleranceIntersect()
                                     : vm.UnequallyDisposedWrapper.GetUsingOuterToleranceIntersect();

            // A null result counts as not using the outer tolerance, so the default invisible
            // result is returned.
            if (!isUsingOuterTol.HasValue || !isUsingOuterTol.Value)
                return res;

            var udOuterTolDisplay = getLowerTier
                                       ? vm.UnequallyDisposedCompositeWrapper.OuterToleranceDisplay
                                       : vm.UnequallyDisposedWrapper.OuterToleranceDisplay;

            res.udTolStr = udOuterTolDisplay.BindableText;
            res.isVisible = true;

            return res;
        }


        /// <summary>
        /// When the lower tier is asked for but its modifier is hidden, the method falls back to
        /// the upper-tier modifier; it returns '\0' when neither is visible.
        /// </summary>
        public static char GetMatMod(GDTViewModel editor, bool lowerTier = false) {
            if (lowerTier && editor.CheckCompositeGDTWrapper.IsVisible &&
                editor.CheckCompositeGDTWrapper.CompositeMaterialModifierWrapper.IsVisible)
                return editor.CheckCompositeGDTWrapper.CompositeMaterialModifierWrapper.MatModToy.GDTLabel;


            if (editor.ToleranceAndMaterialModifierGdtWrapper.IsVisible)
                return editor.ToleranceAndMaterialModifierGdtWrapper.MaterialModifierWrapper.MatModToy.GDTLabel;

            return '\0';
        }

        /// <summary>
        /// The glyph needs both the checkbox set and a projected-zone value present; otherwise
        /// '\0'.
        /// </summary>
        public static char GetProjectedZone(GDTViewModel editor) => editor.ToleranceAndMaterialModifierGdtWrapper.IsProjectedZoneCheckedDisplay.BuildingValue &&
                                                                    editor.ToleranceAndMaterialModifierGdtWrapper.ProjectedZone.DisplayValue.Value.HasValue
            ? GdtGlyph.ProjectedZone
            : '\0';

        /// <summary>
        /// Builds one datum cell: divider, spacer, uppercased primary label, then "-" and the
        /// secondary label if one is chosen, then an optional modifier followed by long bars, and a
        /// closing spacer. For example, primary "a" and secondary "b" with no modifier give
        /// FrameDivider, spacer, "A-B", spacer.
        /// </summary>
        public static string GetDatums(DatumAndMaterialModifierGDTWrapper datumWrapper) {
            if (!datumWrapper.IsVisible || datumWrapper.SelectedPrimaryDatum is NoneDatumWrapperObject)
                return string.Empty;

            var finalString = new StringBuilder();
            finalString.Append(FrameDivider);
            finalString.Append(SpacerWithTopBottomLines);

            finalString.Append(datumWrapper.SelectedPrimaryDatum.GDTLabel.ToUpper());

            if (datumWrapper.SelectedSecondaryDatum is not NoneDatumWrapperObject) {
                finalString.Append("-");
                finalString.Append(datumWrapper.SelectedSecondaryDatum.GDTLabel
                                               .ToUpper());
            }

            if (datumWrapper.GDTMatModOptions.IsVisible) {
                var matModChar = datumWrapper.GDTMatModOptions.SelectedOption.GDTLabel;
                // A '\0' label means no modifier is selected, so nothing is added for it.
                if (matModChar != '\0') {
                    finalString.Append(SpacerWithTopBottomLines);
                    finalString.Append(matModChar);
                    finalString.Append(FrameTopBottomBarsLong);
                }
            }

            finalString.Append(SpacerWithTopBottomLines);


            return finalString.ToString();
        }

        /// <summary>
        /// In the first pass, each listed character is followed by long bars. When the flag is set,
        /// only the first such character gets short bars instead. With the flag set, "1.5" becomes
        /// '1','`','.','~','5','~'.
        /// </summary>
        public static string AddTopBottomBars(string originalString, bool firstCharacterShortTopBottomBars) {
            var useTopLong = !firstCharacterShortTopBottomBars;
            StringBuilder stringWithBars = new StringBuilder();
            foreach (var stringElement in originalString) {
                stringWithBars.Append((stringElement));
                if (CharactersRequiringTopBottomBars.Contains(stringElement)) {
                    if (useTopLong) {
                        stringWithBars.Append(FrameTopBottomBarsLong);
                    } else {
                        stringWithBars.Append(FrameTopBottomBarsShort);
                        useTopLong = true;
                    }
                }
            }

            // Each insertion breaks out of the for loop and restarts the scan from index 0;
            // stringDone is set only when a scan reaches the last index without inserting. An
            // empty string skips the loop.
            bool stringDone = stringWithBars.Length == 0;
            while (!stringDone) {
                for (int i = 0; i < stringWithBars.Length; i++) {
                    var ch = stringWithBars[i];
                    int endIndex = stringWithBars.Length - 1;

                    // Around each '*', the scan puts a spacer before it unless it comes first,
                    // short bars after it, and a half space before a long bar two places on. For
                    // example, "1*" with the flag unset becomes "1~*", then "1~" + spacer + "*",
                    // and the next scan ends.
                    if (ch == '*') {
                        var indexBefore = i - 1;
                        if (indexBefore >= 0) {
                            if (stringWithBars[indexBefore] != SpacerWithTopBottomLines) {
                                stringWithBars.Insert(i, SpacerWithTopBottomLines);
                                break;
                            }
                        }

                        var indexAfter = i + 1;
                        if (indexAfter <= endIndex) {
                            if (stringWithBars[indexAfter] != FrameTopBottomBarsShort) {
                                stringWithBars.Insert(indexAfter, FrameTopBottomBarsShort);
                                break;
                            }
                        }

                        var indexAfterAfter = indexAfter + 1;
                        if (indexAfterAfter <= endIndex) {
                            var symbolAfterAfter = stringWithBars[indexAfterAfter];
                            if (symbolAfterAfter != HalfSpace || symbolAfterAfter != SpacerWithTopBottomLines) {
                                if (symbolAfterAfter == FrameTopBottomBarsLong) {
                                    stringWithBars.Insert(indexAfterAfter, HalfSpace);
                                    break;
                                }
                            }
                        }
                    }

                    if (i == endIndex) {
                        stringDone = true;
                    }
                }
            }

            return stringWithBars.ToString();
        }

        /// <summary>
        /// A lower-tier datum slot reuses the upper-tier datum wrapper but appears only when its
        /// Use flag for that slot is set; other slots give an empty string.
        /// </summary>
        public static string GetDatumsLowerTier(GDTViewModel editor, PrescribedChild prescribedChild) {
            if (!editor.CheckCompositeGDTWrapper.IsVisible)
                return string.Empty;

            if (prescribedChild == PrescribedChild.PrimaryDatum &&
                editor.CheckCompositeGDTWrapper.UsePrimaryDatums.BuildingValue) {
                return GetDatums(editor.DatumPrimary);
            }

            if (prescribedChild == PrescribedChild.SecondaryDatum &&
                editor.CheckCompositeGDTWrapper.UseSecondaryDatums.BuildingValue) {
                return GetDatums(editor.DatumSecondary);
            }

            if (prescribedChild == PrescribedChild.TertiaryDatum &&
                editor.CheckCompositeGDTWrapper.UseTertiaryDatums.BuildingValue) {
                return GetDatums(editor.DatumTertiary);
            }

            return string.Empty;
        }

        /// <summary>
        /// The type-name lookup throws when no glyph field has that name.
        /// </summary>
        private static char ConvertSimpleFormCheck(Type formCheck) {
            var name = formCheck.Name;
            return GdtGlyph.Glyphs[name].MainGlyph;
        }

        /// <summary>
        /// Empty input yields an empty string with no frame. Otherwise the result is FrameStart,
        /// the glyph, the literal "`_|", each value character followed by short bars, and FrameEnd,
        /// so "0.02" puts a '`' after each of its four characters.
        /// </summary>
        public static string FormatGDTFormValueForDisplay(Type formCheck, string formattedValue) {
            if (string.IsNullOrEmpty(formattedValue))
                return "";

            var strucBuilder = new StringBuilder();
            strucBuilder.Append(FrameStart);

            var glyphChar = ConvertSimpleFormCheck(formCheck);
            // This skips a glyph whose MainGlyph is zero.
            if (glyphChar != 0) {
                strucBuilder.Append(glyphChar);
            }

            strucBuilder.Append("`_|");
            foreach (var ch in formattedValue) {
                strucBuilder.Append(ch.ToString() + FrameTopBottomBarsShort);
            }

            strucBuilder.Append(FrameEnd);

            return strucBuilder.ToString();
        }

        /// <summary>
        /// Unlike the framed version, empty input becomes "---", and the text follows the glyph
        /// without any bars.
        /// </summary>
        public static string FormatGDTFormValueForDisplayNoBorder(Type formCheck, string formattedValue) {
            if (string.IsNullOrEmpty(formattedValue))
                formattedValue = "---";

            var strucBuilder = new StringBuilder();

            var glyphChar = ConvertSimpleFormCheck(formCheck);
            if (glyphChar != 0) {
                strucBuilder.Append(glyphChar);
            }

            foreach (var ch in formattedValue) {
                strucBuilder.Append(ch);
            }

            return strucBuilder.ToString();
        }

        /// <summary>
        /// Wraps the label between a fixed prefix and suffix, with no check that the label is
        /// empty.
        /// </summary>
        public static string FormatGDTDatumLabel(string datumLabel) {
            return "æ" + datumLabel + "_è";
        }
    }
}
