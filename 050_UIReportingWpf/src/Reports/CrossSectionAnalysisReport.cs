/*
 * Reports a cross-section analysis as one summary table with a row per input cut. Whether nominals
 * are present decides both the title and the columns. With nominals, the title includes the
 * tolerance in length units, and each row holds name, point count, min and max signed whisker
 * magnitudes, RMS and absolute maximum. Without them, rows hold only name and count. Min and max
 * cells outside the tolerance are coloured.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports
{

    public class CrossSectionAnalysisReport : TableReport
	{
		public override string TableTitle()
        {
            CrossSectionAnalysis csa = (CrossSectionAnalysis)((CrossSectionAnalysisToyViewModel)ToyVmToReport).GetToy();
            if (csa.Nominals?.Any() == true)
            {
                var tolString = GetToleranceStringInLengthUnits(csa.GetTolerance());
                return $"{ToyVmToReport.GetToy().Name} ({ToyVmToReport.GetToy().DescriptiveName}, {Strings.Tolerance}: {tolString})";
            }
            return $"{ToyVmToReport.GetToy().Name} ({ToyVmToReport.GetToy().DescriptiveName})";
        }

        public override void GenerateReportItems()
		{
			CrossSectionAnalysisToyViewModel analysisVm = ToyVmToReport as CrossSectionAnalysisToyViewModel;
			if (analysisVm == null)
            {
                return;
            }

            CrossSectionAnalysis csa =
                (CrossSectionAnalysis)((GARSALIA.Data.Framework.IExposeToy)ToyVmToReport).GetToy();

            bool hasNominal = csa.Nominals?.Any() == true;
            // The tolerance is read once and reused for every row.
            var tolerance = csa.GetTolerance();

			ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), 
                hasNominal? TableReportProvider.ColumnFormats.CrossSectionGroupNomInclCnt : TableReportProvider.ColumnFormats.CrossSectionGroupInclCnt,
                ToyVmToReport.IconResource);

			// Invalid cuts get '---' placeholders after the name, five with nominals and one
			// without, so each row has the six or two cells of the chosen format.
			foreach (var inputRow in analysisVm.AnalysisSettings.InputList)
			{
                if (!inputRow.CutIsValid)
				{
                    if (hasNominal)
                    {
                        ReportGenerator.TableReportProvider.AddRow(inputRow.CutName, "---","---", "---", "---","---");
                    }
                    else
                    {
                        ReportGenerator.TableReportProvider.AddRow(inputRow.CutName, "---");
                    }
					
					continue;
				}
				
                var stats = inputRow.SectionCut?.GlobalErrorStats;
				if (hasNominal)
				{
                    (VectorGroupItem, VectorGroupItem)? whiskers = inputRow.SectionCut?.GetMinMaxWhiskers();
                    // The whiskers give the minimum and maximum vectors, and their signed
                    // magnitudes are what is displayed and checked against tolerance.
                    double? minVal = whiskers?.Item1.GetSignedMagnitude();
                    var minDisplayLength = Converter.ToDisplay(minVal);
                    double? maxVal = whiskers?.Item2.GetSignedMagnitude();
                    var maxDisplayLength = Converter.ToDisplay(maxVal);
                    var displayRMS = Converter.ToDisplay(stats?.RMSMagnitude);
                    var displayAbsMax = Converter.ToDisplay(stats?.MaxAbsMagnitude);

                    ReportGenerator.TableReportProvider.AddRow(inputRow.SectionCut?.Name, stats?.Count, 
                        minDisplayLength.DisplayValue, maxDisplayLength.DisplayValue, displayRMS.DisplayValue,
                        displayAbsMax.DisplayValue);

                    // A null value, such as when the cut has no whiskers, skips the check; indices
                    // 2 and 3 are the min and max columns of the row just added.
                    if (minVal != null && tolerance.IsOutsideTolerance((double)minVal))
                    {
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(Wpf.ReportGenerator.ReportGenerator.OutOfToleranceColor, 2);
                    }

                    if (maxVal != null && tolerance.IsOutsideTolerance((double)maxVal))
                    {
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(Wpf.ReportGenerator.ReportGenerator.OutOfToleranceColor, 3);
                    }
                }
				else
				{
                    ReportGenerator.TableReportProvider.AddRow(inputRow.SectionCut?.Name, stats?.Count);
				}
			}

            FinalizeAndAddTable(true);
		}
    }
}
