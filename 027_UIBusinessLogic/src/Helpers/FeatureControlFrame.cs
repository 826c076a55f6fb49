/*
 * Builds the special-character strings that draw a GD&T feature control frame from a GDTViewModel
 * editor, and keeps the result as a value object. CreateFeatureControlFrame reads the editor in a
 * fixed order: geometric characteristic, zone type, main tolerance, flatness per-unit area,
 * material modifier, unequally disposed tolerance, projected zone, then datums. It appends to a
 * first-row builder and a datum-row builder, and for composite frames to a separate lower-tier
 * builder. SetupUpperUnequallyDisposed and its padding helper serve both tiers, so a tier without
 * unequally disposed values still reserves room for the other tier's. Equals compares the stored
 * text by content.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using System;
using System.Linq;
using System.Text;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.Helpers
{
    /// <summary>
    /// Immutable result of CreateFeatureControlFrame, which passes the lower-tier builder as
    /// secondLine and the datum row as topEnd.
    /// </summary>
    public class FeatureControlFrame
    {
        public FeatureControlFrame(StringBuilder firstLine, StringBuilder secondLine, bool useFeatureControlFrame, string topStart, string topEnd, string plusTol, string minusTol
            , bool twoTiered, string bottomString)
        {
            FirstLine = firstLine;
            SecondLine = secondLine;
            UseFeatureControlFrame = useFeatureControlFrame;
            TopStart = topStart;
            TopEnd = topEnd;
            PlusTol = plusTol;
            MinusTol = minusTol;
            TwoTiered = twoTiered;
            BottomString = bottomString;
        }

        /// <summary>
        /// Raw first-row text, without the leading 'î' or the top and bottom bars that TopStart
        /// carries.
        /// </summary>
        public StringBuilder FirstLine { get; private set; }
        /// <summary>
        /// Raw lower-tier builder. It is empty unless the frame is two-tiered, and GetFCFPlainText
        /// relies on that.
        /// </summary>
        public StringBuilder SecondLine { get; private set; }

        public bool UseFeatureControlFrame { get; private set; }

        /// <summary>
        /// TopStart is the finished first row and TopEnd the finished datum row. Each has bars
        /// added only in the boxed form.
        /// </summary>
        public string TopStart { get; private set; }
        public string TopEnd { get; private set; }

        /// <summary>
        /// Out values from GetMainTol. They are stored even when GetMainTol returns false.
        /// </summary>
        public string PlusTol { get; private set; }
        public string MinusTol { get; private set; }

        public bool TwoTiered { get; private set; }

        //Replicates the FCF in string form
        public string BottomString { get; private set; }

        public override bool Equals(object obj)
        {
            // Any non-FeatureControlFrame object, including null, is never equal.
            var fcf = obj as FeatureControlFrame;
            if (fcf == null)
                return false;

            // The builders are compared through ToString, so two frames built separately from the
            // same editor state are equal. The "?." lets a pair of null builders compare as equal.
            return fcf.FirstLine?.ToString() == FirstLine?.ToString() &&
                    fcf.SecondLine?.ToString() == SecondLine?.ToString() &&
                    fcf.UseFeatureControlFrame == UseFeatureControlFrame &&
                    fcf.TopStart == TopStart &&
                    fcf.TopEnd == TopEnd &&
                    fcf.PlusTol == PlusTol &&
                    fcf.MinusTol == MinusTol &&
                    fcf.TwoTiered == TwoTiered &&
                    fcf.BottomString == BottomString;
        }

        public override int GetHashCode()
        {
            // Hashes the builders' text rather than the builder references, matching how Equals
            // compares them. It covers a subset of the fields that Equals checks, so frames that
            // are equal always hash alike.
            return FirstLine.ToString().GetHashCode() ^
                   SecondLine.ToString().GetHashCode() ^
                   TopStart.GetHashCode() ^
                   TopEnd.GetHashCode() ^
                   PlusTol.GetHashCode() ^
                   MinusTol.GetHashCode() ^
                   TwoTiered.GetHashCode() ^
                   BottomString.GetHashCode();
        }

        /// <summary>
        /// Returns null for a null editor. Otherwise editor.CheckToys must hold at least one toy,
        /// because First throws on an empty sequence.
        /// </summary>
        public static FeatureControlFrame CreateFeatureControlFrame(GDTViewModel editor)
        {
            StringBuilder firstLine = new StringBuilder();
            StringBuilder bottomString = new StringBuilder();

            if (editor == null)
                return null;

            // composite selects the two-tier layout with a lower tier. projOrMat selects the boxed
            // form, with an opening character here, a closing '}' on the datum row and bars added
            // later.
            var composite = editor.CheckCompositeGDTWrapper.IsVisible;
            var projOrMat = editor.ToleranceAndMaterialModifierGdtWrapper.IsVisible;

            if (projOrMat)
            {
                Char boxStart = composite ? 'Ý' : '{';
                firstLine.Append(boxStart); //make top box
            }
            Char compSecondary = '\0';

            // Throws InvalidOperationException when CheckToys is empty.
            var firstCheckToy = editor.CheckToys.First();

            if(editor.CheckCompositeGDTWrapper.IsVisible)
            {
                // A glyph is used only when every toy has the same runtime type. Mixed types fall
                // back to the selected characteristic's label.
                if (editor.CheckToys.All(t => t.GetType() == firstCheckToy.GetType()))
                {
                    GdtGlyph glyph = GDTStringFormatHelper.GetGdtGlyph(firstCheckToy);

                    Char geomChar = glyph.MainGlyph;
                    // A composite glyph splits into an upper character for this row and a lower
                    // one, compSecondary, which the lower tier reuses.
                    if (glyph is GdtCompositeGlyph formatCompositeGlyph)
                    {
                        geomChar = formatCompositeGlyph.UpperGlyph;
                        compSecondary = formatCompositeGlyph.LowerGlyph;
                    }

                    firstLine.Append(geomChar);
                }
                else
                {
                    firstLine.Append(editor.FeatureControl.SelectedGeomCharacteristic.GDTLabel);
                    firstLine.Append('ì');
                }
            }
            else
            {
                firstLine.Append(editor.FeatureControl.SelectedGeomCharacteristic.GDTLabel);
            }

            // The separator after the characteristic differs between composite and non-composite
            // boxed frames.
            if (projOrMat)
            {
                
                if (composite)
                {
                    firstLine.Append('Þ');
                    firstLine.Append('ì'); //space
                }
                else
                {
                    firstLine.Append('~');
                    firstLine.Append('|');
                    firstLine.Append('ç'); //space
                }
            }
            else
            {
                firstLine.Append('ì'); //space
            }

            var zoneSelector = editor.ToleranceAndMaterialModifierGdtWrapper.ZoneSelector;

            if (zoneSelector.IsVisible)
            {
                char? zoneLabel = zoneSelector.CurrentSelection?.GDTLabel;
                // The label 'Û' is written as the four characters S, ~, Ø, ~ instead of itself.
                // Any other label is written followed by '~'.
                if(zoneLabel!.Equals('Û'))
                {
                    firstLine.Append('S');
                    firstLine.Append('~');
                    firstLine.Append('Ø');
                    firstLine.Append('~');
                }
                else
                {
                    firstLine.Append(zoneLabel);
                    firstLine.Append('~');
                }



                //Continue row 1
                firstLine.Append('ç'); //space
            }

            // topStart goes into the row only when GetMainTol reports success.
            if (GDTStringFormatHelper.GetMainTol(editor, out string topStart, out string plusTol, out string minusTol))
                firstLine.Append(topStart); //2 parts of GD&T lines
            // The per-unit-area suffix applies only when every check toy is a flatness toy.
            if (editor.CheckToys.All(t => t is GDTCheckFlatnessToy))
            {
                var toys = editor.CheckToys.Cast<GDTCheckFlatnessToy>().ToList();
                var firstFlatnessToy = toys.First();
                // When all toys share a type and it is AreaOnly, the row gets length "x" width.
                // Each value becomes the multiple-values watermark when the selected toys differ,
                // for example two toys with lengths 10 and 20. Any other shared type adds nothing.
                if (toys.All(ft => ft.PerUnitAreaType == firstFlatnessToy.PerUnitAreaType))
                {
                    if (firstFlatnessToy.PerUnitAreaType == GDTFlatnessPerUnitAreaType.AreaOnly)
                    {
                        firstLine.Append('~');
                        firstLine.Append('ì');  //space
                        firstLine.Append('/');
                        firstLine.Append('ì');  //space
                        firstLine.Append('~');
                        var length = editor.PerUnitAreaFeaturesGDTWrapper.PerUnitAreaLength;
                        if (length.RepresentsDifferentValues)
                            firstLine.Append(DisplayProperty.MultipleWatermarkChar);
                        else
                            firstLine.Append(length.DisplayValue.DisplayValue);

                        firstLine.Append('~');
                        firstLine.Append('ç'); //space
                        firstLine.Append('x');
                        firstLine.Append('ç'); //space
                        firstLine.Append('~');
                        var width = editor.PerUnitAreaFeaturesGDTWrapper.PerUnitAreaWidth;
                        if (width.RepresentsDifferentValues)
                            firstLine.Append(DisplayProperty.MultipleWatermarkChar);
                        else
                            firstLine.Append(width.DisplayValue.DisplayValue);
                    }
                }
                else
                {
                    // Toys with differing per-unit-area types show the watermark in place of the
                    // whole area.
                    firstLine.Append('~');
                    firstLine.Append('ì');  //space
                    firstLine.Append('~');

                    firstLine.Append('/');

                    firstLine.Append('~');
                    firstLine.Append('ì');  //space
                    firstLine.Append('~');
                    firstLine.Append(DisplayProperty.MultipleWatermarkChar);
                    firstLine.Append('~');
                }
            }

            // The lower-tier modifier is looked up only for composite frames. Otherwise it stays
            // '\0'.
            Char matMod = GDTStringFormatHelper.GetMatMod(editor, false);
            Char compositeMatMod = '\0';
            if (composite)
                compositeMatMod = GDTStringFormatHelper.GetMatMod(editor, true);

            if(matMod != '\0')
            {
                firstLine.Append('ç'); //space
                firstLine.Append(matMod);
                firstLine.Append('~');
            }
            else if(compositeMatMod != '\0')
            {
                firstLine.Append('ç'); //space
                firstLine.Append('ï'); //space
                firstLine.Append('~');
            }

            // The tuple from the false call is the first row's own value and the one from the true
            // call is the lower tier's. The two are passed in swapped order for the lower tier.
            var unequallyDisposedString = GDTStringFormatHelper.GetUnequallyDisposedToleranceString(editor, false);
            var upperTierUD = GDTStringFormatHelper.GetUnequallyDisposedToleranceString(editor, true);

            SetupUpperUnequallyDisposed(unequallyDisposedString, upperTierUD, firstLine);

            // '\0' means no projected zone. Otherwise the zone character and its text are written
            // on each tier.
            Char projectedZone = GDTStringFormatHelper.GetProjectedZone(editor);
            if (projectedZone != '\0')
            {
                firstLine.Append('ç');
                firstLine.Append('~');
                firstLine.Append(projectedZone);
                firstLine.Append('~');
                firstLine.Append('ç');

                firstLine.Append(editor.ToleranceAndMaterialModifierGdtWrapper.ProjectedZone.BindableText);
            }

            if (projOrMat)
            {
                firstLine.Append('ç'); //space
            }

            // Datums are appended primary, secondary, tertiary. This row becomes TopEnd, not
            // SecondLine.
            StringBuilder secondLine = new StringBuilder();
            secondLine.Append(GDTStringFormatHelper.GetDatums(editor.DatumPrimary));
            secondLine.Append(GDTStringFormatHelper.GetDatums(editor.DatumSecondary));
            secondLine.Append(GDTStringFormatHelper.GetDatums(editor.DatumTertiary));

            if (projOrMat)
            {
                secondLine.Append('}');
            }

            // Bars are added only in the boxed form. The flag is true for the first row and false
            // for the datum row.
            var regularFCFLine1 = projOrMat ? GDTStringFormatHelper.AddTopBottomBars(firstLine.ToString(), true) : firstLine.ToString();
            var regularFCFLine2 = projOrMat ? GDTStringFormatHelper.AddTopBottomBars(secondLine.ToString(), false) : secondLine.ToString();

            // Stays empty unless composite, so a single-tier frame's BottomString ends up as only
            // the 'î' prefix.
            String unequallyDisposedStringBottom = "";
            if (composite)
            {

                bottomString.Append('ä');
                // Uses the lower glyph from the composite glyph when there is one. Otherwise it
                // writes the selected characteristic's label.
                if (compSecondary != '\0')
                {
                    bottomString.Append(compSecondary);
                }
                else
                {
                    bottomString.Append(editor.FeatureControl.SelectedGeomCharacteristic.GDTLabel);
                    bottomString.Append('ì');
                    bottomString.Append('~');
                }
                bottomString.Append('å'); //space
                char currentZoneType = editor.ToleranceAndMaterialModifierGdtWrapper.SelectedZoneType.GDTLabel;
                // A zone type of '\0' or a space adds nothing. 'Û' gets the same four-character
                // expansion as the first row.
                switch (currentZoneType)
                {
                    case '\0':
                    case ' ':
                        break;
                    default:
                        bottomString.Append('ç');
                        if (currentZoneType.Equals('Û'))
                        {
                            bottomString.Append('S');
                            bottomString.Append('~');
                            bottomString.Append('Ø');
                            bottomString.Append('~');
                        }
                        else
                        {
                            bottomString.Append(currentZoneType);
                            bottomString.Append('~');
                        }
                        break;
                }

                bottomString.Append('ç'); //space

                // The lower-tier tolerance is appended only when GetLowerTierTolerance succeeds.
                if (GDTStringFormatHelper.GetLowerTierTolerance(editor, out string tol))
                {
                    bottomString.Append(tol);
                }
                
                if (compositeMatMod != '\0')
                {
                    bottomString.Append('ç');
                    bottomString.Append(compositeMatMod);
                    bottomString.Append('~');
                }
                else if (matMod != '\0')
                {
                    bottomString.Append('ç'); //space
                    bottomString.Append('ï');
                    bottomString.Append('~');
                }

                // The lower tier is the current tier here. Only its values or padding sized to the
                // first row's values are written.
                SetupUpperUnequallyDisposed(upperTierUD, unequallyDisposedString, bottomString);

                if (projectedZone != '\0')
                {
                    bottomString.Append('ç');
                    bottomString.Append('~');
                    bottomString.Append(projectedZone);
                    bottomString.Append('~');
                    bottomString.Append('ç');

                    bottomString.Append(editor.ToleranceAndMaterialModifierGdtWrapper.ProjectedZone.BindableText);
                }

                bottomString.Append('ç'); //space
                bottomString.Append(GDTStringFormatHelper.GetDatumsLowerTier(editor, PrescribedChild.DatumPrimary));
                bottomString.Append(GDTStringFormatHelper.GetDatumsLowerTier(editor, PrescribedChild.DatumSecondary));
                bottomString.Append(GDTStringFormatHelper.GetDatumsLowerTier(editor, PrescribedChild.DatumTertiary));

                // The lower tier always closes with '}' and always gets bars, whatever projOrMat
                // is.
                bottomString.Append('}');
                unequallyDisposedStringBottom = GDTStringFormatHelper.AddTopBottomBars(bottomString.ToString(), true); //Two tiered FCF bottom string
            }

            regularFCFLine1 = $"î{regularFCFLine1}";
            unequallyDisposedStringBottom = $"î{unequallyDisposedStringBottom}";

            // Argument mapping: bottomString is passed as secondLine, the datum row as topEnd and
            // composite as twoTiered.
            return new FeatureControlFrame(firstLine, bottomString, projOrMat, regularFCFLine1, regularFCFLine2, plusTol, minusTol, composite, unequallyDisposedStringBottom);

        }

        

        /// <summary>
        /// When the current tier is unequally disposed, writes plus, '~', a space, then minus, and
        /// returns. When only the other tier is, writes padding sized to the other tier. When
        /// neither is, writes nothing.
        /// </summary>
        public static void SetupUpperUnequallyDisposed((bool HasUnequellyDisposed, string PlusTol, string MinusTol) currentTier,
            (bool HasUnequellyDisposed, string PlusTol, string MinusTol) otherTier, StringBuilder currentLine)
        {
            if (currentTier.HasUnequellyDisposed) //Upper tier is unequally disposed
            {
                currentLine.Append('ç'); //space
                currentLine.Append(currentTier.PlusTol);
                currentLine.Append('~');

                currentLine.Append('ç'); //space

                currentLine.Append(currentTier.MinusTol);
                return;
            }

            if (otherTier.HasUnequellyDisposed)
            {
                // Padding depends only on the other tier's MinusTol length.
                currentLine.Append($"{SetupSpacesIfTierIsNotUnequallyDisposed(otherTier)}");
            }
        }

        
        public string GetFCFPlainText()
        {
            // Two rows for a single-tier frame. For a composite frame, a newline and the lower
            // tier are added, because SecondLine is non-empty only then.
            return TopStart + TopEnd +
                (SecondLine.Length > 0? Environment.NewLine + BottomString : "");
        }

        /// <summary>
        /// Writes '_', then MinusTol.Length + 1 pairs of 'ë' and '`', then 'ê', '`', 'ç'. For
        /// MinusTol "0.05" that is 1 + 5×2 + 3 = 14 characters.
        /// </summary>
        static StringBuilder SetupSpacesIfTierIsNotUnequallyDisposed((bool HasUnequellyDisposed, string PlusTol, string MinusTol) otherTierUD)
        {
            var spaceStringBuilder = new StringBuilder();
            spaceStringBuilder.Append('_');
            for (int i = 0; i < otherTierUD.MinusTol.Length + 1; i++)
            {
                spaceStringBuilder.Append('ë'); //space
                spaceStringBuilder.Append('`');
            }
            spaceStringBuilder.Append('ê');
            spaceStringBuilder.Append('`');
            spaceStringBuilder.Append('ç'); //normal space 

            return spaceStringBuilder;
        }
    }
}
