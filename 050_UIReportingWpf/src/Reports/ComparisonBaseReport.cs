/*
 * Provides comparison reports with a shared per-vector detail table. Vectors from a
 * VectorGroupToy, cut to MaxRowsPerTable when needed, pass through the display converter for
 * FrameOfReference and become one row each on the ReportGenerator's TableReportProvider. The toy's
 * view model supplies colours for the magnitude cells, and the toy's tolerance drives the optional
 * out-of-tolerance filter. Every path ends in FinalizeAndAddTable.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Reporting.Wpf.Reports
{
    public abstract class ComparisonBaseReport: TableReport
    {

        protected void AddVectorGroupTable(VectorGroupToy vectorGroupToy, bool onlyShowIfOutOfTolerance = false)
        {
            IList<VectorGroupItem> vectors = vectorGroupToy.Vectors;

            // An absent or empty vector list yields a NoData table with one '---' row instead of
            // the vector columns.
            if (vectors == null || vectors.Count == 0)
            {
                ReportGenerator.TableReportProvider.SetupNewTable(
                    $"{string.Format(PropertyStrings._0__Details, TableTitle())}", 
                    TableReportProvider.ColumnFormats.NoData, 
                    ToyVmToReport.IconResource);
                ReportGenerator.TableReportProvider.AddRow("---");
                FinalizeAndAddTable(true, false);
                return;
            }

            // Above MaxRowsPerTable the title states the limit and VectorsWorstSubset of that size
            // replaces the list; for example, 800 vectors with a limit of 500 give 500 rows.
            if (vectors.Count <= ApplicationSettings.Instance.MaxRowsPerTable)
            {
                ReportGenerator.TableReportProvider.SetupNewTable(
                    $"{string.Format(PropertyStrings._0__Details, TableTitle())}", 
                    TableReportProvider.ColumnFormats.NameXYZXYZdXdYdZdMag, 
                    ToyVmToReport.IconResource);
            }
            else
            {
                ReportGenerator.TableReportProvider.SetupNewTable(
                $"{string.Format(PropertyStrings.Details__subsampled_to__1__items_, TableTitle(), ApplicationSettings.Instance.MaxRowsPerTable)}",
                    TableReportProvider.ColumnFormats.NameXYZXYZdXdYdZdMag, 
                    ToyVmToReport.IconResource);
                vectors = vectorGroupToy.VectorsWorstSubset(ApplicationSettings.Instance.MaxRowsPerTable);
            }

            IList<System.Drawing.Color> colors = null;
            IToleranceDeviation toleranceDeviation = null;
            VectorGroupToyViewModel vm = (VectorGroupToyViewModel)Facade.ViewModelManager.ViewModelForToy(vectorGroupToy);
            // Without a view model, colours and tolerance stay null, so no cell is coloured and
            // the filter lets every vector through even when filtering was requested.
            if (vm != null)
            {
                colors = vm.WorkingColorizerSettingsVm?.GetColors();
                toleranceDeviation = vectorGroupToy.GetTolerance();
            }

            bool addedOne = false;
            for (int index = 0; index < vectors.Count; index++)
            {
                var d = vectors[index];
                if (!onlyShowIfOutOfTolerance || toleranceDeviation == null ||
                    toleranceDeviation.IsOutsideTolerance(d.GetSignedMagnitude()))
                {
                    addedOne = true;

                    var origin = Converter.ToDisplayCoordinate(FrameOfReference, d.Origin);
                    var endPoint = Converter.ToDisplayCoordinate(FrameOfReference, d.GetEndPoint());
                    var displayFreeVector = Converter.ToDisplayFreeVector(FrameOfReference, d.Delta);

                    // Field order must match the NameXYZXYZdXdYdZdMag columns: name, origin XYZ,
                    // end point XYZ, delta XYZ, then the magnitude with a '-' prefix when the
                    // delta is not positive.
                    var fields = new List<object>()
                    {
                        (d.SourceEntity as Toy)?.Name ?? string.Empty,
                        origin.DisplayValueX,
                        origin.DisplayValueY,
                        origin.DisplayValueZ,
                        endPoint.DisplayValueX,
                        endPoint.DisplayValueY,
                        endPoint.DisplayValueZ,
                        displayFreeVector.DisplayValueX,
                        displayFreeVector.DisplayValueY,
                        displayFreeVector.DisplayValueZ,
                        (d.IsDeltaPositive ? displayFreeVector.DisplayValueMag : "-" + displayFreeVector.DisplayValueMag)
                    };

                    ReportGenerator.TableReportProvider.AddRow(fields.ToArray());
                    // Colours are picked by the vector's position in the list, and rows past the
                    // end of the colour list keep the default background.
                    if (colors != null && index < colors.Count)
                    {
                        var colour = colors[index];
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(System.Windows.Media.Color.FromArgb(colour.A, colour.R, colour.G, colour.B),
                                10, -1);

                        // Weighted squared-channel brightness is compared with 130 squared: pure
                        // blue (0,0,255) gives about 4422 and gets the contrast text colour, while
                        // pure green (0,255,0) gives about 44932 and keeps the default.
                        var luma = 0.241 * System.Math.Pow(colour.R, 2) + 0.691 * System.Math.Pow(colour.G, 2) +
                                0.068 * System.Math.Pow(colour.B, 2);
                        if (luma < 16900)
                        {
                            ReportGenerator.TableReportProvider.SetCellTextColor(Wpf.ReportGenerator.ReportGenerator.ContrastForegroundColor, 10, -1);
                        }
                    }
                }
            }

            // If filtering removed every vector, one message row keeps the table from being empty.
            if (!addedOne)
            {
                ReportGenerator.TableReportProvider.AddRow(new List<object>(){PropertyStrings.NoOutOfToleranceValuesToReport}.ToArray());   
            }
            
            FinalizeAndAddTable(true, true);
        }


    }
}
