/*
 * Fills in an info toast announcing that an alignment was recomputed, with its deviation figures
 * formatted by the alignment's building converter. Relationship alignments report linear and
 * angular Max/RMS lines. Other alignments report Max/RMS from LastFitResults.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Text;
using UI.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toasts
{
    public class AlignmentShowToastPayload : ShowToastPayload
    {
        public AlignmentShowToastPayload(Alignment alignment)
        {
            var converter = alignment?.GetMetrologyBuilding()?.Converter;

            // A null alignment, building or converter leaves every property at the base defaults,
            // so the toast has no title and no message.
            if (converter == null)
            {
                return;
            }

            Severity = ToastSeverity.Info;
            ToastID = alignment;
            ToastIcon = "AlignmentIcon";
            ToastDuration = TimeSpan.FromSeconds(3);

            // Relationship results may be linear, angular, both or neither. With neither, the
            // message is an empty string.
            if (alignment.Behavior is AlignmentRelationship relationship)
            {
                var sb = new StringBuilder();

                if (relationship.RelationshipLinearResults != null)
                {
                    string max = converter.ToDisplay(relationship.RelationshipLinearResults.Max).DisplayValue;
                    string rms = converter.ToDisplay(relationship.RelationshipLinearResults.Rms).DisplayValue;
                    sb.Append(string.Format(Strings.Dist_Max___0___Rms___1_, max, rms));
                }

                if (relationship.RelationshipAngularResults != null)
                {
                    // A line break is added only when the linear line was written, so an angular
                    // line on its own has no leading blank line.
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }
                    string max = converter.ToDisplayAngle(relationship.RelationshipAngularResults.Max).DisplayValue;
                    string rms = converter.ToDisplayAngle(relationship.RelationshipAngularResults.Rms).DisplayValue;
                    sb.Append(string.Format(Strings.Ang_Max___0___Rms___1_, max, rms));
                }

                ToastMessage = sb.ToString();
            }
            else
            {
                var fitResults = alignment.LastFitResults;

                // Without fit results the message stays unset, while the title below is still
                // filled in.
                if (fitResults != null)
                {
                    string max = converter.ToDisplay(fitResults.Max).DisplayValue;
                    string rms = converter.ToDisplay(fitResults.Rms).DisplayValue;
                    ToastMessage = string.Format(PropertyStrings.Max___0___RMS___1_, max, rms);
                }
            }

            ToastTitle = string.Format(Strings._0__Recomputed, alignment.Name);
            ToastFontSize = 18;

            ToastColor = "AlignmentToastTitleBrush";
        }
    }
}
