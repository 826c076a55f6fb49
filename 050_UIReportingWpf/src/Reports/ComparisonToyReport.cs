/*
 * Produces the report tables for a comparison toy, driven by numbered options on the report item
 * options view model. Option 2, on by default when no such options exist, gives a statistics table
 * with magnitudes, count and a note on zeroed axes. ShowHighLowPoints adds criteria tables for the
 * high and low point features, and option 3 adds the fit chart. Option 4 adds a detail table from
 * the vector group child through AddVectorGroupTable, or else from the error set, filtered by
 * option 5.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;
using UI.Settings;
using UI.Settings.Base;
using PropertyStrings = UI.Localization.PropertyStrings;

namespace UI.Reporting.Wpf.Reports
{
 
    public class ComparisonToyReport : ComparisonBaseReport
    {
        /// <summary>
        /// This is re-evaluated on every access, so it follows whatever toy the view model
        /// currently exposes, and it is null when that toy is not a ComparisonToy.
        /// </summary>
        private ComparisonToy _comparisonToy => ToyVmToReport.GetToy() as ComparisonToy;

        public override void GenerateReportItems()
        {
            // Nothing is reported for a non-comparison toy, which also keeps TableTitle from
            // dereferencing a null toy.
            if (_comparisonToy == null)
            {
                return;
            }

            var comparisonToyReportItemOptionsViewModel = ReportItemOptions as ComparsionReportItemOptionsViewModel;
            ISetToleranceDeviation tolerance = _comparisonToy.GetTolerance();

            // Missing or non-comparison options fall back to true here, so the statistics table is
            // shown by default; options 3, 4 and ShowHighLowPoints each need an explicit true.
            if (comparisonToyReportItemOptionsViewModel?.GetReportOption(2) ?? true)
            {
                ReportGenerator.TableReportProvider.SetupNewTable(
                    $"{TableTitle()}",
                    TableReportProvider.ColumnFormats.StatisticValueTolAmtOut, 
                    ToyVmToReport.IconResource);
                
                VectorErrorStatistics vectorErrorStatistics = _comparisonToy.Statistics;

                // Only Max and Min receive the tolerance; Abs Max and RMS are passed null.
                AddLength(PropertyStrings.Abs_Max,
                    vectorErrorStatistics.MaxAbsMagnitude, 
                    null,
                    false);
                
                AddLength(Strings.Max, 
                    vectorErrorStatistics.MaxMagnitude, 
                    tolerance,
                    false);
                
                AddLength(Strings.Min, 
                    vectorErrorStatistics.MinMagnitude, 
                    tolerance,
                    false);
                
                AddLength(PropertyStrings.RMS,
                    vectorErrorStatistics.RMSMagnitude, 
                    null,
                    false);
                
                AddLong(PropertyStrings.Count, (ulong)vectorErrorStatistics.Count, 0);

                // add a row saying what xyz is being zeroed
                var comparisonSettings = _comparisonToy.Settings;
                // This is only reached when at least one axis is disabled, which guarantees the
                // builder below holds at least 'X, ' so the two-character trim cannot underflow.
                if (!comparisonSettings.UseX || !comparisonSettings.UseY || !comparisonSettings.UseZ)
                {
                    FrameToy usedFrameOfReference = _comparisonToy.GetFrameOfReference();

                    // A null frame does not match this pattern, so it falls through to the else
                    // branch and is reported as the working frame.
                    if (usedFrameOfReference is { Valid: false })
                    {
                        ReportGenerator.TableReportProvider.AddRow(BuildingStrings.Invalid_frame_definition);
                    }
                    else
                    {
                        StringBuilder builder = new StringBuilder();
                        if (!comparisonSettings.UseX) builder.Append("X, ");
                        if (!comparisonSettings.UseY) builder.Append("Y, ");
                        if (!comparisonSettings.UseZ) builder.Append("Z, ");

                        // For example, with UseX and UseZ off the builder holds 'X, Z, ', and
                        // trimming gives 'X, Z'.
                        builder.Remove(builder.Length - 2, 2); //remove last ', '

                        string frame;
                        if (usedFrameOfReference != null)
                        {
                            frame = "'" + usedFrameOfReference.Name + "' " + Strings.Frame;
                        }
                        else
                        {
                            frame = Strings.Working_Frame;
                        }

                        ReportGenerator.TableReportProvider.AddRow(
                            string.Format(PropertyStrings.ErrorsZeroedIn, builder, frame));
                    }

                    // Font and alignment are set after either note row, so they apply whether the
                    // frame was invalid or the axes were listed.
                    ReportGenerator.TableReportProvider.SetCellFont(TableReportProvider.RobotoMonoFont, 9, false, true);
                    ReportGenerator.TableReportProvider.SetCellAlignment(System.Windows.HorizontalAlignment.Left,
                        System.Windows.VerticalAlignment.Center);
                }

                FinalizeAndAddTable(true);
            }

            if (comparisonToyReportItemOptionsViewModel?.ShowHighLowPoints == true)
            {
                // The high and low point features are prescribed children of the comparison, and
                // their view models each feed a separate table through
                // AddCriteriaForExtremaPoints.
                GeometryConstructionToyViewModel highPoint = BuildingExtensionMethods
                    .GetViewModel(_comparisonToy.GetOutputPointFeature(PrescribedChild.ComparisonBucketPointFeatureHighChild), Facade) as GeometryConstructionToyViewModel;
                
                GeometryConstructionToyViewModel lowPoint = BuildingExtensionMethods
                    .GetViewModel(_comparisonToy.GetOutputPointFeature(PrescribedChild.ComparisonBucketPointFeatureLowChild), Facade) as GeometryConstructionToyViewModel;

                AddCriteriaForExtremaPoints(Strings.High_Point, highPoint);
                AddCriteriaForExtremaPoints(PropertyStrings.Low_Point, lowPoint);
            }

            ComparisonFitDetailsBindable fitDetailsBindable = ((ComparisonToyViewModel)ToyVmToReport).FitDetailsBindable;

            // The chart needs both the bindable's own ShowErrorChart flag and option 3.
            if (fitDetailsBindable.ShowErrorChart && comparisonToyReportItemOptionsViewModel?.GetReportOption(3) == true)
            {
                AddFitGraphToReport(fitDetailsBindable);
            }

            if (comparisonToyReportItemOptionsViewModel?.GetReportOption(4) == true)
            {
                // Option 5 restricts detail rows to out-of-tolerance values in both the vector
                // group path and the error set path.
                bool onlyShowIfOutOfTolerance = comparisonToyReportItemOptionsViewModel.GetReportOption(5);
                VectorGroupToy vectorGroupToy = _comparisonToy!
                    .GetVectorGroup(PrescribedChild.ComparisonBucketVectorGroupChild);

                // The vector group child is preferred, and the error set is used only when that
                // child is absent.
                if (vectorGroupToy != null)
                {
                    AddVectorGroupTable(vectorGroupToy, onlyShowIfOutOfTolerance);
                }
                else
                {
                    ErrorSet errorSet = _comparisonToy.GetErrorSet(); 
                    
                    var itemList = errorSet?.ErrorList;

                    // An absent or empty error list produces a NoData table with one '---' row.
                    if (errorSet == null || itemList == null || itemList.Count == 0)
                    {
                        ReportGenerator.TableReportProvider.SetupNewTable(
                            $"{string.Format(PropertyStrings._0__Details, TableTitle())}", 
                            TableReportProvider.ColumnFormats.NoData, 
                            ToyVmToReport.IconResource);
                        ReportGenerator.TableReportProvider.AddRow("---");
                        FinalizeAndAddTable();
                        return;
                    }
                    
                    bool addedOne = false;
                    
                    IList<ErrorItem> items;
                    // should only sub-sample if the is more than what a table can display
                    if (itemList.Count <= ApplicationSettings.Instance.MaxRowsPerTable)
                    {
                        ReportGenerator.TableReportProvider.SetupNewTable(
                            $"{string.Format(PropertyStrings._0__Details, TableTitle())}", TableReportProvider.ColumnFormats.NameError, ToyVmToReport.IconResource);
                       
                        items = itemList.ToList();
                    }
                    else
                    {
                        // Over the limit, the title states MaxRowsPerTable and the rows come from
                        // ErrorListWorstSubset of that size.
                        ReportGenerator.TableReportProvider.SetupNewTable(
                            $"{string.Format(PropertyStrings.Details__subsampled_to__1__items_, TableTitle(), ApplicationSettings.Instance.MaxRowsPerTable)}",
                            TableReportProvider.ColumnFormats.NameError, ToyVmToReport.IconResource);
                        items = errorSet.ErrorListWorstSubset(ApplicationSettings.Instance.MaxRowsPerTable);
                    }

                    foreach (var f in items)
                    {
                        // AddLength may write no row when filtering, so comparing the row count
                        // before and after tells whether this item produced one.
                        var preRows = ReportGenerator.TableReportProvider.NumberOfRows;
                        AddLength((f.SourceEntity as Toy)?.Name ?? string.Empty, f.Value, tolerance, onlyShowIfOutOfTolerance);
                        if (ReportGenerator.TableReportProvider.NumberOfRows > preRows)
                        {
                            addedOne = true;
                        }
                    }

                    // If filtering removed every item, a single message row keeps the table from
                    // being empty.
                    if (!addedOne)
                    {
                        ReportGenerator.TableReportProvider.AddRow(new List<object>(){PropertyStrings.NoOutOfToleranceValuesToReport}.ToArray());   
                    }
                    
                    FinalizeAndAddTable();
                }
                
            }

        }

        /// <summary>
        /// Builds one criteria table for a high or low point, and the column format adds a
        /// reference-ID column when that toy uses characteristic IDs.
        /// </summary>
        private void AddCriteriaForExtremaPoints(string name, GeometryConstructionToyViewModel geometryConstructionToyVm)
        {
            bool useRefIds = geometryConstructionToyVm.Toy.CharacteristicsIdSettings.UsingCharacteristicIds;
            TableReportProvider.ColumnFormats format = useRefIds
                ? TableReportProvider.ColumnFormats.CriteriaRefIdTolDimError
                : TableReportProvider.ColumnFormats.CriteriaTolDimError;

            ReportGenerator.TableReportProvider.SetupNewTable(TableTitle() + ": " + name, format,
                ToyVmToReport.IconResource);

            AddCriteriaToTable(geometryConstructionToyVm, useRefIds);

            FinalizeAndAddTable(false, false);
        }

        /// <summary>
        /// Builds the toy name followed by the first reference child, the Strings._to_ separator
        /// and the first input child in parentheses, with '(...)' after a side that has more than
        /// one child; for example, a reference with two children gives 'Cmp (Ref1(...)' + separator
        /// + 'Part)'. The bare name is returned when either bucket is missing or has no children.
        /// </summary>
        public override string TableTitle()
        {
            InputBucket referenceInputBucket = _comparisonToy.GetReferenceBucket();
            InputBucket inputInputBucket = _comparisonToy.GetInputBucket();

            StringBuilder title = new StringBuilder(_comparisonToy.Name);

            if (referenceInputBucket?.GetToy().Children?.Any() != true || inputInputBucket?.GetToy().Children?.Any() != true)
            {
                return title.ToString();
            }
            
            title.Append(" (");
            title.Append(referenceInputBucket.Children.FirstOrDefault().GetToy().Name);

            if (referenceInputBucket.GetToy().Children.Count > 1)
            {
                title.Append("(...)");
            }

            title.Append(Strings._to_);
            title.Append(inputInputBucket.Children.FirstOrDefault().GetToy().Name);

            if (inputInputBucket.GetToy().Children.Count > 1)
            {
                title.Append("(...)");
            }

            title.Append(")");

            return title.ToString();
        }

    }
}
