/*
 * Reports a single cross-section cut as a two-column name and value table. It always shows the
 * point count. When the parent analysis has nominals and the cut has a vector group view model, it
 * adds the tolerance row. If whiskers also exist, it adds min, max, RMS and absolute-maximum rows
 * and colours any min or max value cell that falls outside the tolerance.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports
{

    public class CrossSectionReport : TableReport
    {

        public override void GenerateReportItems()
		{
			CrossSectionCutToyViewModel cutVm = ToyVmToReport as CrossSectionCutToyViewModel;
			if (cutVm == null)
            {
                return;
            }

            ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.NameError,
                ToyVmToReport.IconResource);

            // An invalid cut sets up a NoData table holding only the invalid-cut message and
            // returns before any statistics are read.
            if (!cutVm.CutIsValid)
			{
                ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.NoData,
                    ToyVmToReport.IconResource);
                ReportGenerator.TableReportProvider.AddRow(Strings.Invalid_Section_Cut);
                FinalizeAndAddTable(true);
				return;
			}

			VectorErrorStatistics? vectorErrorStatistics = cutVm.Toy.GlobalErrorStats;

            // A cut without statistics shows '---' as its point count.
            ReportGenerator.TableReportProvider.AddRow(Strings.Points, vectorErrorStatistics?.Count.ToString() ?? "---");


            CrossSectionAnalysis crossSectionAnalysis = cutVm.Toy.GetParentCrossSectionAnalysis();

            var vectorGroupToyViewModel = cutVm.VectorGroupToyViewModel;
            // Tolerance rows need both nominals on the parent analysis and a vector group view
            // model; without them the table ends after the point count.
            if (crossSectionAnalysis.Nominals?.Any() == true && vectorGroupToyViewModel != null)
            {
                IToleranceDeviation tolerance = crossSectionAnalysis.GetTolerance();
                string tolerancePoint = GetToleranceStringInLengthUnits(tolerance);
                ReportGenerator.TableReportProvider.AddRow(Strings.Tolerance, tolerancePoint);

                (VectorGroupItem, VectorGroupItem)? whiskers = cutVm.Toy.GetMinMaxWhiskers();
                // Without whiskers, only the tolerance row follows the point count.
                if (whiskers != null)
				{
				    var minVal = whiskers.Value.Item1.GetSignedMagnitude();
                    DisplayLength minDisplayLength = Converter.ToDisplay(minVal);
                    var maxVal = whiskers.Value.Item2.GetSignedMagnitude();
				    DisplayLength maxDisplayLength = Converter.ToDisplay(maxVal);
				    DisplayLength displayRMS = Converter.ToDisplay(vectorErrorStatistics?.RMSMagnitude);
				    DisplayLength displayAbsMax = Converter.ToDisplay(vectorErrorStatistics?.MaxAbsMagnitude);

				    ReportGenerator.TableReportProvider.AddRow(Strings.Min, minDisplayLength.DisplayValue);
                    // Column 1 is the value cell of the row just added, so only that cell is
                    // coloured.
                    if (tolerance.IsOutsideTolerance(minVal))
                    {
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(Wpf.ReportGenerator.ReportGenerator.OutOfToleranceColor, 1);
                    }

                    ReportGenerator.TableReportProvider.AddRow(Strings.Max, maxDisplayLength.DisplayValue);
                    if (tolerance.IsOutsideTolerance(maxVal))
                    {
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(Wpf.ReportGenerator.ReportGenerator.OutOfToleranceColor, 1);
                    }

                    ReportGenerator.TableReportProvider.AddRow(PropertyStrings.RMS, displayRMS.DisplayValue);
				    ReportGenerator.TableReportProvider.AddRow(PropertyStrings.Max_Absolute_Error, displayAbsMax.DisplayValue);
    			}
			}

			FinalizeAndAddTable();
		}

    }
}
