/*
 * Builds a one-row report table for a GDT check toy. The row starts as placeholders, then the
 * measured deviation and the status from the toy's last evaluation overwrite them. The status also
 * sets the background colour of its cell, and an unknown evaluation that has error messages adds
 * them to the status text. Without evaluation results the placeholders stay and the table is still
 * finalized.
 */
namespace UI.Reporting.Wpf.Reports
{
    using GARSALIA.Data.Metrology;
    using GARSALIA.GDT;
    using System;
    using UI.Localization;
    using UI.Reporting.Wpf.ReportGenerator;
    using GARSALIA.Core;
    using Strings = GARSALIA.Data.Metrology.Strings;

    public class GDTCheckReport : TableReport
    {
        public override void GenerateReportItems()
        {
            if (!(ToyVmToReport.GetToy() is GDTCheckToy gDTCheckToy))
            {
                return;
            }



            ReportGenerator.TableReportProvider.SetupNewTable(TableTitle(), TableReportProvider.ColumnFormats.EmptyMeasuredResult,
                ToyVmToReport.IconResource, null, null);

            // Column 1 holds the measured deviation and column 2 the status. Both start as "---"
            // so a toy without results still gives a complete row.
            ReportGenerator.TableReportProvider.AddRow(gDTCheckToy, "---", "---");

            var evalAttempt = gDTCheckToy?.LastEvalResults;
            if (evalAttempt != null)
            {
                // measured
                if (evalAttempt.HasMeasuredDeviation(out var measuredDeviation))
                {
                    ReportGenerator.TableReportProvider.SetCell(1, Converter.ToDisplay(measuredDeviation).DisplayValue);
                }
                else
                {
                    ReportGenerator.TableReportProvider.SetCell(1, "---");
                }

                // status
                var evalStatus = evalAttempt.GetStatus();
                // Each case sets both the text and the background colour of column 2. Any status
                // other than Pass or Fail falls to the default and shows as unknown.
                switch (evalStatus)
                {
                    case GDTResults_old.Status.Pass:
                        ReportGenerator.TableReportProvider.SetCell(2, PropertyStrings.Pass_Status);
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(Wpf.ReportGenerator.ReportGenerator.InToleranceColor, 2, -1);
                        break;
                    case GDTResults_old.Status.Fail:
                        ReportGenerator.TableReportProvider.SetCell(2, Strings.Fail);
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(Wpf.ReportGenerator.ReportGenerator.OutOfToleranceColor, 2, -1);
                        break;
                    default:
                        ReportGenerator.TableReportProvider.SetCell(2, Strings.Unknown);
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(Wpf.ReportGenerator.ReportGenerator.UnknownColor, 2, -1);
                        break;
                }

                // display error messages
                if (evalAttempt is GDTEvalUnknown evalUnknown)
                {
                    // A null message set gives a null length, which compares false, so only a
                    // non-empty set replaces the status text. The background colour set by the
                    // switch is kept.
                    if (evalUnknown.ErrorMessages?.Length > 0)
                    {
                        ReportGenerator.TableReportProvider.SetCell(2, Strings.Unknown + ": " + evalUnknown.ErrorMessages);
                    }
                }
            }
            FinalizeAndAddTable();
        }


    }
}
