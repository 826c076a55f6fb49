/*
 * Reports a feature-points alignment in two tables. The first is a summary of the fit errors, the
 * constraint situation text and the feature count. The second is a per-feature table of error
 * deltas with each feature's weight, found by matching the error item's source entity to a child
 * of the input bucket. Weights within 1e-14 of 0 or 1 print as plain "0" or "1", and other weights
 * go through the display converter. Features with zero overall weight show an invalid delta, and
 * axes with zero weight get blank cells.
 */
using System.Linq;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.AlignmentReports;

public class AlignmentFeaturePointsReport : AlignmentReport
{
    public AlignmentFeaturePointsReport(){}

    public override void GenerateReportItems()
    {
        // Other behaviors produce no output at all.
        if (Alignment.Behavior is not AlignmentFeaturePoints behavior) return;

        ReportGenerator.TableReportProvider.SetupNewTable(
            ToyVmToReport.GetToy().Name + " (" + behavior.DescriptiveName + ")",
            TableReportProvider.ColumnFormats.StatisticValueTolAmtOut, ToyVmToReport.IconResource);

        var lengthUnit = Facade.Building.Converter.DisplayFormatter.LengthUnits.GetLocalizationKey().Translate();
        AddLength(string.Format(PropertyStrings.Max_Error___0__, lengthUnit), Alignment.LastFitResults?.Max, Tolerance);
        AddLength(string.Format(PropertyStrings.RMS_Error___0__, lengthUnit), Alignment.LastFitResults?.Rms);
        AddLength(string.Format(Strings.Avg_Error___0__, lengthUnit), Alignment.LastFitResults?.Avg);

        var constraintSituation = RpsAlignmentViewModel.GetConstraintSituationText(behavior.LastConstraintSituation); 
        AddString(Strings.Constraint_Situation, constraintSituation);
        AddLong(Strings.Features, (ulong?)Alignment.LastFitResults?.Count, default);
        FinalizeAndAddTable(true);
        // These children are searched once per error item below to find the matching input.
        var inputBuckets = Alignment.GetActualInputBucket().GetChildren();
        var errorSet = Alignment.LastErrorSet;
        // Stops after the summary when there is no error set or it is empty.
        if (errorSet is not { } || !errorSet.ErrorList.Any()) return; // quit if no error data exists

        ReportGenerator.TableReportProvider.SetupNewTable(
            $"{string.Format(PropertyStrings._0__Details, ToyVmToReport.GetToy().Name)}",
            TableReportProvider.ColumnFormats.FeaturedXdYdZdMagWeight);

        for (var errInd = 0; errInd < errorSet.ErrorList.Count; errInd++)
        {
            // Every item must be an ErrorItemVec; any other type makes this cast throw.
            var errorItem = (ErrorItemVec)errorSet.ErrorList[errInd];
            var sourceEnt = errorItem.SourceEntity;

            // Each First throws if no bucket child holds this source entity, or if that child has
            // no WeightToyVector descendant.
            var weight = inputBuckets.First(cub => cub.Data == sourceEnt).GetDescendentToysOfType<WeightToyVector>().First().GetWeightValueOrDefault(Alignment);
            var overallWeight = weight.OverallWeight;
            // For example, an overall weight of 0.999999999999999 prints as "1", while 0.5 is
            // formatted by the converter.
            var overallWeightAsString = overallWeight.IsEqualWithinTolerance(0,1e-14) ? "0" : overallWeight.IsEqualWithinTolerance(1,1e-14) ? "1" : Converter.ToDisplayScale(overallWeight).DisplayValue;

            var xyzWeight = weight.ComponentWeights;
            var x = xyzWeight.x.IsEqualWithinTolerance(0,1e-14) ? "0" : xyzWeight.x.IsEqualWithinTolerance(1,1e-14) ? "1" : Converter.ToDisplayScale(xyzWeight.x).DisplayValue;     
            var y = xyzWeight.y.IsEqualWithinTolerance(0,1e-14) ? "0" : xyzWeight.y.IsEqualWithinTolerance(1,1e-14) ? "1" : Converter.ToDisplayScale(xyzWeight.y).DisplayValue;     
            var z = xyzWeight.z.IsEqualWithinTolerance(0,1e-14) ? "0" : xyzWeight.z.IsEqualWithinTolerance(1,1e-14) ? "1" : Converter.ToDisplayScale(xyzWeight.z).DisplayValue;     
            // For example, an overall weight of 1 with components 1, 0 and 1 gives "1 (1, 0, 1)".
            var weightDetails = $"{overallWeightAsString} ({x}, {y}, {z})";
           // A zero overall weight reports an invalid vector instead of the delta, with no
           // tolerance flag.
           if (overallWeight.IsEqualWithinTolerance(0,1e-14))
                AddLengthVector(errorItem.Name, NVector3.Invalid, showMagnitude: true );
           else
                AddLengthVector(errorItem.Name, errorItem.Delta,
                        showMagnitude: true, delta => Tolerance.IsOutsideTolerance(delta)); 
           // These SetCell calls come after the vector row is added. Column 5 gets the weight
           // text, and columns 1 to 3 are cleared for each axis whose weight is zero.
           ReportGenerator.TableReportProvider.SetCell(5, weightDetails);
           if (xyzWeight.x.IsEqualWithinTolerance(0, 1e-14) ) ReportGenerator.TableReportProvider.SetCell(1, ""); 
           if (xyzWeight.y.IsEqualWithinTolerance(0, 1e-14) ) ReportGenerator.TableReportProvider.SetCell(2, "");
           if (xyzWeight.z.IsEqualWithinTolerance(0, 1e-14) ) ReportGenerator.TableReportProvider.SetCell(3, "");
        }

        FinalizeAndAddTable(true);
    }
}
