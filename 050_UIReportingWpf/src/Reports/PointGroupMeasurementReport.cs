/*
 * Reports a point group measurement as two tables: a summary with one block of statistics per
 * cycle, then a details table of each cycle's error vectors. Cycles are fetched once under a lock
 * and both tables walk that list in the same order. A drift check adds best-fit rows to each
 * block, and the view model's tolerance is applied to maximum errors and to the vectors. With no
 * cycles, only an empty no-data table is produced.
 */
namespace UI.Reporting.Wpf.Reports
{
    using System;
    using System.Collections.Generic;
    using UI.Localization;
    using System.Linq;
    using UI.BusinessLogic.ViewModels.Toys;
    using GARSALIA.Data.Metrology;
    using UI.Reporting.Wpf.ReportGenerator;
    using GARSALIA.Data.Framework;
    using GARSALIA.Core;
    using GARSALIA.Fitting;

    public class PointGroupMeasurementReport : TableReport
    {
        public override void GenerateReportItems()
        {
            if (!(ToyVmToReport.GetToy() is PointGroupMeasurement pgm)) return;

            List<PointGroupMeasurementCycle> cycles;
            lock (pgm)
            {
                // A null cycle list becomes an empty one, so the count check needs no null test.
                // The lock keeps the fetch from running at the same time as other code that locks
                // the same measurement.
                cycles = pgm.GetMeasurementCycles() ?? new();
            }

            if (cycles.Count == 0)
            {
                ReportGenerator.TableReportProvider.SetupNewTable(pgm.Name + " (" + pgm.DescriptiveName + ")",
                    TableReportProvider.ColumnFormats.NoData, ToyVmToReport.IconResource, null, null);
                FinalizeAndAddTable();
                return;
            }

            ReportGenerator.TableReportProvider.SetupNewTable(pgm.Name + " (" + pgm.DescriptiveName + ")",
                TableReportProvider.ColumnFormats.StatisticValueTolAmtOut, ToyVmToReport.IconResource, null, null);

            // The cast requires that the measurement's view model implement
            // IPointGroupMeasurementViewModel. It supplies the tolerance used by both tables.
            var vm = (IPointGroupMeasurementViewModel)Facade.ViewModelManager.ViewModelForToy(pgm);
            var tol = vm.GetTolerance();


            foreach (var cycle in cycles)
            {
                // Any of these result sets may be null. The ?. accesses below then pass null
                // values to the row helpers instead of throwing. Coverage is divided by 100 into a
                // fraction, so 87.5 becomes 0.875.
                var res = cycle.CycleResults;
                var bestFitRes = cycle.BestFittedCycleResults;
                var bestFitScaleFreeRes = cycle.BestFittedScaleFreeCycleResults;

                //Cycle name
                ReportGenerator.TableReportProvider.AddRow(cycle.Name); // cycle name

                //Coverage
                AddPercentage(PropertyStrings.__Coverage, cycle.CoveragePercent / 100.0);
                ReportGenerator.TableReportProvider.SetCellAlignment();

                AddLong(PropertyStrings.Count, (ulong?)res?.Count);
                ReportGenerator.TableReportProvider.SetCellAlignment();

                AddLength(PropertyStrings.RMS_Error, res?.Rms);
                ReportGenerator.TableReportProvider.SetCellAlignment();

                // Of the plain statistics, only the maximum error is given the tolerance. The
                // best-fit rows below follow the same pattern.
                AddLength(PropertyStrings.Max_Error, res?.Max, tol);
                ReportGenerator.TableReportProvider.SetCellAlignment();

                AddLength(PropertyStrings.Avg_Error, res?.Avg);
                ReportGenerator.TableReportProvider.SetCellAlignment();

                if (pgm is DriftCheck)
                {
                    AddLength(PropertyStrings.RMS_Error__Best_Fit_, bestFitRes?.Rms);
                    ReportGenerator.TableReportProvider.SetCellAlignment();

                    AddLength(PropertyStrings.Max_Error__Best_Fit_, bestFitRes?.Max, tol);
                    ReportGenerator.TableReportProvider.SetCellAlignment();

                    AddLength(PropertyStrings.Avg_Error__Best_Fit_, bestFitRes?.Avg);
                    ReportGenerator.TableReportProvider.SetCellAlignment();

                    // Each scale-free label embeds the cycle's scale factor formatted for display,
                    // so the factor appears in the row name rather than in a value cell.
                    AddLength(String.Format(PropertyStrings.RMS_Error__Best_Fit_Scale_Free___0__, Converter.ToDisplayScale(cycle.BestFittedScaleFreeScaleFactor).DisplayValue), bestFitScaleFreeRes?.Rms);
                    ReportGenerator.TableReportProvider.SetCellAlignment();
                    AddLength(String.Format(PropertyStrings.Max_Error__Best_Fit_Scale_Free____0__, Converter.ToDisplayScale(cycle.BestFittedScaleFreeScaleFactor).DisplayValue), bestFitScaleFreeRes?.Max, tol);
                    ReportGenerator.TableReportProvider.SetCellAlignment();
                    AddLength(String.Format(PropertyStrings.Avg_Error__Best_Fit_Scale_Free____0__, Converter.ToDisplayScale(cycle.BestFittedScaleFreeScaleFactor).DisplayValue), bestFitScaleFreeRes?.Avg);
                    ReportGenerator.TableReportProvider.SetCellAlignment();
                }


                // A blank row separates consecutive cycles. The reference comparison leaves it out
                // after the last cycle.
                if (cycle != cycles[cycles.Count - 1])
                {
                    ReportGenerator.TableReportProvider.AddRow("");
                }
            }
            FinalizeAndAddTable(true, true);
            // The details table has no icon and reuses the same cycle list and tolerance.
            ReportGenerator.TableReportProvider.SetupNewTable(String.Format(PropertyStrings._0__Details, pgm.Name), TableReportProvider.ColumnFormats.NamedXdYdZdMag, null, null, null);

            foreach (var cycle in cycles)
            {
                ReportGenerator.TableReportProvider.AddRow(cycle.Name); // Cycle name


                var cycleList = (cycle.CycleErrorSet)?.ErrorList;
                // A cycle without an error set or an error list gets a single no-data row.
                if (cycleList == null)
                {
                    AddString("", PropertyStrings.No_Data);
                }
                else
                {
                    foreach (var error in cycleList)
                    {
                        // Only vector errors are listed, and other error items are skipped. The
                        // predicate tests each vector value against the measurement tolerance.
                        if (error is ErrorItemVec eVec)
                        {
                            AddFreeVector(eVec.Name, eVec.Delta, true, val => tol.IsOutsideTolerance(val));
                        }
                    }
                }

                if (cycle != cycles[cycles.Count - 1])
                {
                    ReportGenerator.TableReportProvider.AddRow("");
                }
            }

            FinalizeAndAddTable(false, true);
        }
    }
}
