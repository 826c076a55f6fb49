/*
 * Builds report tables by appending formatted rows through ReportGenerator.TableReportProvider and
 * styling them, for concrete table reports to share. A subclass sets up a table (AddFitDetails
 * does this itself), appends rows through the Add helpers, and then calls FinalizeAndAddTable,
 * which can append a reporting-frame row and hands the combined comments to the provider. The
 * helpers format values through Converter and mark tolerance cells with InToleranceColor or
 * OutOfToleranceColor. The styling calls take only a column index and always follow an AddRow, so
 * each helper styles its row right after adding it. Tolerance strings come from two lazily built
 * display factories, and chart views are built on the dispatcher and added as elements rather than
 * rows.
 */
using GARSALIA.Core;
using GARSALIA.Fitting;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.DoubleDisplay.Tolerance;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Navigation;
using UI.Reporting.Views;
using UI.Reporting.Wpf.ReportGenerator;
using UI.Settings;
using UI.WpfCore.Controls;
using UI.WpfCore.ViewModels;

namespace UI.Reporting.Wpf.Reports
{
    using HorizontalAlignment = System.Windows.HorizontalAlignment;
    using VerticalAlignment = System.Windows.VerticalAlignment;
    using Thickness = System.Windows.Thickness;
    using ReportGenerator = UI.Reporting.Wpf.ReportGenerator.ReportGenerator;

    /// <summary>
    /// An abstract class for managing the data bound to
    /// various controls and content of a report in producing a RTF document. 
    /// This class encapsulates functionality shared among Table type reports - that is,
    /// reports that contain a table.
    /// </summary>
    public abstract class TableReport : Report
    {
        /// <summary>
        /// Default title used by subclasses and by AddFitDetails; for a toy named "P1" with
        /// descriptive name "Plane" it returns "P1 (Plane)".
        /// </summary>
        public virtual string TableTitle()
        {
            return ToyVmToReport.GetToy().Name + " (" + ToyVmToReport.GetToy().DescriptiveName + ")";
        }

        /// <summary>
        /// Backing field for LengthDisplayFactory; it stays null until the property is first read.
        /// </summary>
        [JetBrains.Annotations.NotNull] private IDoubleDisplayFactory _lengthDisplayFactory;
        [JetBrains.Annotations.NotNull] private IDoubleDisplayFactory AngleDisplayFactory
        {
            // Built on first read and then reused, so Facade must already be available when the
            // first angle tolerance string is requested.
            get { return _angleDisplayFactory ?? (_angleDisplayFactory = new AngleToleranceDisplayFactory(Facade, MultiPanelExtensions.GetPropertyPanel)); }
        }
        [JetBrains.Annotations.NotNull] private IDoubleDisplayFactory _angleDisplayFactory;



        private IDoubleDisplayFactory LengthDisplayFactory
        {
            // Same lazy pattern as AngleDisplayFactory, but formats tolerance bounds in length
            // units.
            get { return _lengthDisplayFactory ?? (_lengthDisplayFactory = new LengthToleranceDisplayFactory(Facade, MultiPanelExtensions.GetPropertyPanel)); }
        }



        /// <summary>
        /// Used by AddLength to fill its tolerance column.
        /// </summary>
        protected string GetToleranceStringInLengthUnits(IToleranceDeviation tolerance)
        {
            return ToleranceLabelBuilder.GetToleranceString(tolerance, LengthDisplayFactory);
        }

        /// <summary>
        /// Used by AddAngle to fill its tolerance column.
        /// </summary>
        protected string GetToleranceStringInAngleUnits(IToleranceDeviation tolerance)
        {
            return ToleranceLabelBuilder.GetToleranceString(tolerance, AngleDisplayFactory);
        }

        /// <summary>
        /// Must be called after the table's last data row, because the reporting-frame row is
        /// appended here and the provider then closes the table with the comments text.
        /// </summary>
        protected void FinalizeAndAddTable(bool includeComments = true, bool includeReportingFrame = true)
        {
            // An explicit NonWorkingFrameOfReference takes precedence; otherwise the toy's
            // ReportingFrame is used, but only when the reported view model is an ICriteria.
            var reportFrame = NonWorkingFrameOfReference ?? ((ToyVmToReport as ICriteria)?.Toy.ReportingFrame);

            if (includeReportingFrame && reportFrame != null)
                AddReportingFrameToTable(reportFrame);

            string tableComments = null;

            // Only MetrologyBuildingToy instances are checked for simulated-measurement
            // dependencies; other toy types never get the simulated-data note.
            var pt = ToyVmToReport.GetToy() as MetrologyBuildingToy;

            if (pt != null && pt.HasDependencyOnSimulatedMeasurements())
                tableComments = Strings.ThisObjectUsesSimulatedMeasurementData;

            if (includeComments)
            {
                // With both texts present the result is the simulated-data note, a newline, then
                // the user comments; with neither, null is passed to the provider.
                var paraComments = ReportItemOptions?.Comments;

                if (paraComments != null)
                {
                    tableComments = tableComments != null ? tableComments + Environment.NewLine + paraComments : paraComments;
                }
            }

            // tableComments may still be null here, for example when includeComments is false and
            // the toy has no simulated-measurement dependency.
            ReportGenerator.TableReportProvider.FinalizeTableBorderAndMargin(tableComments);
        }

        /// <summary>
        /// Adds one full-width banner row naming the frame, boxed with thicker left and right outer
        /// borders across every column.
        /// </summary>
        private void AddReportingFrameToTable(FrameToy frame)
        {
            // Only the first cell receives text; the remaining cells are filled just for borders
            // and background so the banner reads as one band.
            ReportGenerator.TableReportProvider.AddRow(PropertyStrings.Reporting_Frame + ": " + frame.Name);
            ReportGenerator.TableReportProvider.SetCellFont(TableReportProvider.RobotoMonoFont, 9, true, true, 0);
            ReportGenerator.TableReportProvider.SetCellAlignment(HorizontalAlignment.Left, VerticalAlignment.Center, 0);
            // Thickness is (left, top, right, bottom): the first cell gets the heavy left edge and
            // thin top and bottom lines.
            ReportGenerator.TableReportProvider.SetCellBorders(new Thickness(2, 1, 0, 1), 0);
            ReportGenerator.TableReportProvider.SetCellBkgndColor(ReportGenerator.ReportingFrameCellBackgroundColor, 0);

            // Middle columns get only top and bottom lines; with two columns the loop body does
            // not run, and with one column the next call overwrites cell 0's borders with
            // (0,1,2,1).
            for (int i = 1; i < ReportGenerator.TableReportProvider.NumberOfColumns - 1; ++i)
            {
                ReportGenerator.TableReportProvider.SetCellBorders(new Thickness(0, 1, 0, 1), i);
                ReportGenerator.TableReportProvider.SetCellBkgndColor(ReportGenerator.ReportingFrameCellBackgroundColor, i);
            }

            // The last column closes the box with the heavy right edge.
            ReportGenerator.TableReportProvider.SetCellBorders(new Thickness(0, 1, 2, 1), ReportGenerator.TableReportProvider.NumberOfColumns - 1);
            ReportGenerator.TableReportProvider.SetCellBkgndColor(ReportGenerator.ReportingFrameCellBackgroundColor, ReportGenerator.TableReportProvider.NumberOfColumns - 1);
        }

        /// <summary>
        /// Each entry of headers becomes one cell; styling then runs over all NumberOfColumns
        /// cells, including any the headers list left unfilled.
        /// </summary>
        protected void AddIntermediateHeaderToTable(HorizontalAlignment horizontalAlignment, List<object> headers)
        {
            ReportGenerator.TableReportProvider.AddRow(headers.ToArray());
            for (int index = 0; index < ReportGenerator.TableReportProvider.NumberOfColumns; index++)
            {
                ReportGenerator.TableReportProvider.SetCellFont(TableReportProvider.RobotoMonoFont, 9, true, false, index);
                ReportGenerator.TableReportProvider.SetCellTextColor(ReportGenerator.ContrastForegroundColor, index);
                ReportGenerator.TableReportProvider.SetCellAlignment(horizontalAlignment, VerticalAlignment.Center, index);
                ReportGenerator.TableReportProvider.SetCellBkgndColor(ReportGenerator.IntermediateHeaderColor, index);
            }
        }

        /// <summary>
        /// Adds a criteria new row with the criteria's information to the report
        /// </summary>
        /// <param name="vm">the criteria's view model</param>
        protected void AddCriteriaToTable(ICriteria vm, bool includeCharacteristicIds)
        {
            // The provider is passed the lambda rather than FrameOfReference's current value, so
            // the frame is read when the provider asks for it.
            var provider = new TolerancedCriteriaSetProvider(vm, () => FrameOfReference, vm.ActiveCriteria);
            var criteriaSet = provider.TolerancedCriteriaSet;
            // A null criteria set adds no rows at all, leaving the table unchanged.
            if (criteriaSet == null)
                return;

            var rowRenderer = new CriteriaRowRenderer(ReportGenerator.TableReportProvider);
            var infoExtractor = new CriteriaInfoExtractor();

            foreach (var criteriaData in criteriaSet)
            {
                // Each criterion gets its own detail view model built against the shared provider;
                // inactive ones are skipped before any row is produced.
                var detailVm = CriteriaDetailViewModelBuilder.Create(Facade, criteriaData.Criteria, provider);
                if (!detailVm.Active)
                    continue;

                // One criterion can yield several row descriptions, and all of them are rendered
                // in order.
                var rowInfos = infoExtractor.ExtractCriteriaInfo(detailVm);
                rowInfos.ForEach(rowInfo => rowRenderer.RenderCriteriaRow(rowInfo, includeCharacteristicIds));
            }
        }

        /// <summary>
        /// A null value shows as "---"; only the value cell in column 1 gets the monospace font.
        /// </summary>
        protected void AddString(string descriptor, string val)
        {
            ReportGenerator.TableReportProvider.AddRow(descriptor, val ?? "---");
            ReportGenerator.TableReportProvider.SetCellFont(TableReportProvider.RobotoMonoFont, 9, false, false, 1);
        }

        /// <summary>
        /// Writes the value into the last column so it sits flush right, then thickens the right
        /// border of cell 1.
        /// </summary>
        protected void AddRightAlignedString(string descriptor, string value)
        {
            var tr = ReportGenerator.TableReportProvider;
            tr.AddRow(descriptor);
            tr.SetCell(1, value, ReportGenerator.TableReportProvider.NumberOfColumns - 1);
            tr.SetCellFont(TableReportProvider.RobotoMonoFont, 9, false, false, ReportGenerator.TableReportProvider.NumberOfColumns - 1);
            tr.SetCellAlignment(HorizontalAlignment.Right, VerticalAlignment.Center, ReportGenerator.TableReportProvider.NumberOfColumns - 1);
            // Thickness is a struct, so the borders are read, changed and written back with
            // SetCellBorders; changing the copy alone would leave the cell as it was.
            Thickness borders = tr.GetCellBorders(1);
            borders.Right = 2;
            ReportGenerator.TableReportProvider.SetCellBorders(borders, 1);
        }

        /// <summary>
        /// "N0" uses the current culture's grouping, e.g. 1234567 shows as "1,234,567" in English
        /// cultures; null shows as "---".
        /// </summary>
        protected void AddLong(string descriptor, ulong? val, ulong tolerance = 0)
        {
            ReportGenerator.TableReportProvider.AddRow(descriptor, val?.ToString("N0") ?? "---");
            ReportGenerator.TableReportProvider.SetCellFont(TableReportProvider.RobotoMonoFont, 9, false, false, 1);

            // Tolerance is a one-sided upper limit: with tolerance 10, 12 is out and 10 is in. A
            // tolerance of 0 or a missing value leaves the cell uncolored.
            if (tolerance > 0 && val.HasValue)
                ReportGenerator.TableReportProvider.SetCellBkgndColor(val > tolerance ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, 1);
        }

        protected void AddInt(string descriptor, int? val, int tolerance)
        {
            ReportGenerator.TableReportProvider.AddRow(descriptor, val?.ToString("N0") ?? "---");
            ReportGenerator.TableReportProvider.SetCellFont(TableReportProvider.RobotoMonoFont, 9, false, false, 1);

            // Tolerance is symmetric about zero: with tolerance 5, both 7 and -7 are out while -5
            // through 5 are in.
            if (tolerance > 0 && val.HasValue)
                ReportGenerator.TableReportProvider.SetCellBkgndColor((val > tolerance || val < -tolerance) ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, 1);
        }

        /// <summary>
        /// Formats val through Converter.ToDisplayScale into a two-cell row.
        /// </summary>
        protected void AddScale(string descriptor, double? val)
        {
            bool isOutOfTolerance = false;
            var list = new List<object>
                 {
                     descriptor,
                     Converter.ToDisplayScale(val).DisplayValue
                 };
            ReportGenerator.TableReportProvider.AddRow(list.ToArray());
            if (isOutOfTolerance)
                ReportGenerator.TableReportProvider.SetCellBkgndColor(ReportGenerator.OutOfToleranceColor, 1);
        }

        /// <summary>
        /// Formats val through Converter.ToDisplayUnitless into a two-cell row, with no tolerance
        /// coloring.
        /// </summary>
        protected void AddUnitless(string descriptor, double? val)
        {
            var list = new List<object>
                 {
                     descriptor,
                     Converter.ToDisplayUnitless(val).DisplayValue
                 };

            ReportGenerator.TableReportProvider.AddRow(list.ToArray());
        }

        protected void AddPercentage(string descriptor, double? percentage)
        {
            // Format "0.0%" multiplies by 100, so 0.1234 shows as "12.3%"; null shows as "---".
            ReportGenerator.TableReportProvider.AddRow(descriptor, percentage?.ToString("0.0%") ?? "---");
        }

        /// <summary>
        /// Row layout is descriptor, value, tolerance string and amount out; the last two cells
        /// appear only when a tolerance is given (the amount-out cell also needs a value), and
        /// amount out is blank while in tolerance.
        /// </summary>
        protected void AddLength(string descriptor, double? val, IToleranceDeviation tolerance = null, bool onlyShowIfOutOfTolerance = false)
        {
            bool isOutOfTolerance = false;
            var rowData = new List<object>
                 {
                     descriptor,
                     Converter.ToDisplay(val).DisplayValue
                 };

            if (tolerance != null)
            {
                var tolString = GetToleranceStringInLengthUnits(tolerance);
                rowData.Add(tolString);
                // Without a value the row keeps the tolerance string but no amount-out cell, and
                // no coloring is applied.
                if (val.HasValue)
                {
                    isOutOfTolerance = tolerance.IsOutsideTolerance(val.Value);
                    // With onlyShowIfOutOfTolerance set, an in-tolerance value adds no row at all;
                    // the filter does not apply when tolerance or the value is missing.
                    if (onlyShowIfOutOfTolerance && !isOutOfTolerance)
                        return;

                    // The amount out is converted to display length units like the value itself.
                    rowData.Add(isOutOfTolerance ? Converter.ToDisplay(tolerance.EvaluateAmountOut(val.Value)).DisplayValue : "");
                }
            }

            ReportGenerator.TableReportProvider.AddRow(rowData.ToArray());
            // Colors the last table column, which is the amount-out cell when the table layout has
            // four columns.
            if (tolerance != null && val.HasValue)
                ReportGenerator.TableReportProvider.SetCellBkgndColor(isOutOfTolerance ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, ReportGenerator.TableReportProvider.NumberOfColumns - 1);
        }

        /// <summary>
        /// Same layout as AddLength but in angle units, without the out-of-tolerance-only filter.
        /// </summary>
        protected void AddAngle(string descriptor, double? val, ISetToleranceDeviation angleTolerance = null)
        {
            bool isOutOfTolerance = false;
            var rowData = new List<object>
                 {
                     descriptor,
                     Converter.ToDisplayAngle(val).DisplayValue
                 };

            if (angleTolerance != null)
            {
                var tolString = GetToleranceStringInAngleUnits(angleTolerance);
                rowData.Add(tolString);
                if (val.HasValue)
                {
                    isOutOfTolerance = angleTolerance.IsOutsideTolerance(val.Value);
                    rowData.Add(isOutOfTolerance ? Converter.ToDisplayAngle(angleTolerance.EvaluateAmountOut(val.Value)).DisplayValue : "");
                }
            }

            ReportGenerator.TableReportProvider.AddRow(rowData.ToArray());
            // The colored cell is chosen by the row's own cell count, i.e. the amount-out cell
            // that was just added.
            if (val.HasValue && angleTolerance != null)
                ReportGenerator.TableReportProvider.SetCellBkgndColor(isOutOfTolerance ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, rowData.Count - 1);
        }

        /// <summary>
        /// Shared by the vector helpers: the display vector supplies the shown text, while
        /// tolerance checks run on the raw vectorInBuilding components.
        /// </summary>
        private void AddDisplayVectorValue(string descriptor, DisplayVectorBase vectorToAdd, NVector3 vectorInBuilding, bool showMagnitude, Func<double, bool> isOutsideToleranceCheck)
        {
            var list = new List<object>
                 {
                     descriptor,
                     vectorToAdd.DisplayValueX,
                     vectorToAdd.DisplayValueY,
                     vectorToAdd.DisplayValueZ
                 };
            if (showMagnitude)
                list.Add(vectorToAdd.DisplayValueMag);

            // The row is added before the validity and tolerance checks, so invalid vectors or
            // rows without a check still appear, just uncolored.
            ReportGenerator.TableReportProvider.AddRow(list.ToArray());

            if (!vectorToAdd.Value.IsValid())
                return;

            if (isOutsideToleranceCheck == null)
                return;

            // Cells 1 to 3 hold X, Y and Z, each colored by the check applied to that component
            // separately.
            ReportGenerator.TableReportProvider.SetCellBkgndColor(isOutsideToleranceCheck(vectorInBuilding.x) ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, 1);
            ReportGenerator.TableReportProvider.SetCellBkgndColor(isOutsideToleranceCheck(vectorInBuilding.y) ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, 2);
            ReportGenerator.TableReportProvider.SetCellBkgndColor(isOutsideToleranceCheck(vectorInBuilding.z) ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, 3);
            // The magnitude cell in column 4 is checked against the raw vector's Length(), not
            // against the display magnitude text.
            if (showMagnitude)
                ReportGenerator.TableReportProvider.SetCellBkgndColor(isOutsideToleranceCheck(vectorInBuilding.Length()) ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, 4);
        }

        protected void AddNVector(string descriptor, NVector3 vectorToAdd, bool showMagnitude = false, Func<double, bool> isOutsideTolerance = null)
        {
            // Converted relative to FrameOfReference as a coordinate, before the shared row
            // builder formats it.
            var displayCoordinate = Converter.ToDisplayCoordinate(FrameOfReference, vectorToAdd);
            AddDisplayVectorValue(descriptor, displayCoordinate, vectorToAdd, showMagnitude, isOutsideTolerance);
        }

        protected void AddFreeVector(string descriptor, NVector3 freeVectorToAdd, bool showMagnitude, Func<double, bool> isOutsideTolerance)
        {
            // Converted with ToDisplayFreeVector relative to FrameOfReference, before the shared
            // row builder formats it.
            var displayFreeVector = Converter.ToDisplayFreeVector(FrameOfReference, freeVectorToAdd);
            AddDisplayVectorValue(descriptor, displayFreeVector, freeVectorToAdd, showMagnitude, isOutsideTolerance);
        }

        /// <summary>
        /// Adds a row with a length vector whose values are displayed in the properties display units.
        /// </summary>
        protected void AddLengthVector(string descriptor, NVector3 vectorToAdd, bool showMagnitude, Func<double, bool> isOutsideTolerance = null)
        {
            // Unlike the other vector helpers, this conversion does not take FrameOfReference.
            var displayVector = Converter.ToDisplayLengthVector(vectorToAdd);
            AddDisplayVectorValue(descriptor, displayVector, vectorToAdd, showMagnitude, isOutsideTolerance);
        }

        /// <summary>
        /// Adds a row with a vector whose values are displayed in the properties unit vector display unit.
        /// </summary>
        protected void AddUnitVector(string descriptor, NVector3 vectorToAdd)
        {
            var displayVector = Converter.ToDisplayUnitVector(FrameOfReference, vectorToAdd);
            // No magnitude column and no tolerance check, so unit vector rows are never colored.
            AddDisplayVectorValue(descriptor, displayVector, vectorToAdd, false, null);
        }

        /// <summary>
        /// Adds a row with a Transform where the rotations are expressed as Fixed XYZ Rotations
        /// </summary>
        protected void AddFixedXYZRotations(string descriptor, NTransform transform)
        {
            // The transform is converted relative to FrameOfReference; the three angle cells are
            // formatted through Converter.
            var tform = Converter.ToDisplay(FrameOfReference, transform);
            ReportGenerator.TableReportProvider.AddRow(
                descriptor,
                tform.DisplayValueFixedAngleRx(Converter),
                tform.DisplayValueFixedAngleRy(Converter),
                tform.DisplayValueFixedAngleRz(Converter));
        }

        /// <summary>
        /// Adds a row with angles of rotation (relative angles) from the principal axis orientations.
        /// </summary>
        protected void AddProjectedAngles(string descriptor, NVector3 directionVector)
        {
            // Angles are computed relative to FrameOfReference, one cell each for Rx, Ry and Rz.
            var angles = Converter.ToDisplayProjectedAngles(FrameOfReference, directionVector);
            ReportGenerator.TableReportProvider.AddRow(
                descriptor,
                angles.DisplayValueRx,
                angles.DisplayValueRy,
                angles.DisplayValueRz);
        }

        protected void AddFitSummary(ErrorStatistics fitResults)
        {
            // Empty row acts as a spacer before the statistics block.
            ReportGenerator.TableReportProvider.AddRow("");
            // Null tolerances keep these rows to descriptor and value only, with no coloring.
            AddLength(PropertyStrings.RMS_Error, fitResults.Rms, null, false);
            AddLength(PropertyStrings.Max_Abs_Error, fitResults.MaxAbs, null, false);
            AddLength(PropertyStrings.Max_Error, fitResults.Max, null, false);
            AddLength(PropertyStrings.Min_Error, fitResults.Min, null, false);
            AddLength(Strings.MaxMinDeviation, fitResults.MaxMinDeviation, null, false);
            // Tolerance 0 disables coloring for the count.
            AddLong(PropertyStrings.Count, fitResults.Count, 0);
        }

        /// <summary>
        /// Adds the details of the fit results to the report
        /// </summary>
        protected void AddFitDetails(ConstructionFitDetailsBindable fitDetailsBindable, bool onlyShowIfOutOfTolerance = false)
        {
            var tableTitle = string.Format(PropertyStrings._0__Fit_Details, TableTitle());
            // Starts a separate table, so any table in progress must already have been finalized
            // by the caller.
            ReportGenerator.TableReportProvider.SetupNewTable(tableTitle, TableReportProvider.ColumnFormats.NameError);

            // Without errors the table holds a single placeholder row of "---" in both columns.
            if (!fitDetailsBindable.HasErrors)
            {
                ReportGenerator.TableReportProvider.AddRow("---", "---");
            }
            else
            {
                var outOfToleranceValuesPresent = false;
                foreach (var errorItem in fitDetailsBindable.CurrentErrors)
                {
                    if (onlyShowIfOutOfTolerance && !errorItem.IsOutsideTolerance)
                        continue;

                    // Set for every row that passes the filter, so the fallback row below appears
                    // only when no row was added.
                    outOfToleranceValuesPresent = true;
                    ReportGenerator.TableReportProvider.AddRow(errorItem.Name, errorItem.Value.BindableText);
                    // Coloring is applied only while the maximum-error tolerance is active;
                    // otherwise rows stay plain.
                    if (fitDetailsBindable.MaxErrorTolerance.IsActive())
                        ReportGenerator.TableReportProvider.SetCellBkgndColor(errorItem.IsOutsideTolerance ? ReportGenerator.OutOfToleranceColor : ReportGenerator.InToleranceColor, 1);
                }

                if (!outOfToleranceValuesPresent)
                {
                    ReportGenerator.TableReportProvider.AddRow(new List<object> { PropertyStrings.NoOutOfToleranceValuesToReport }.ToArray());
                }
            }
            // Comments are left out of this table but the reporting frame row is still appended.
            FinalizeAndAddTable(false, true);
        }

        protected void ReportSummaryStatistics(IProvideValuesForColorizedOutputVm vm)
        {
            // Null settings or colorizer give null stops, which leaves the tolerance unset.
            var colorStops = vm.WorkingColorizerSettingsVm?.WorkingColorizer.Stops;
            // Direct cast: a toy that does not implement IRegionalValues throws
            // InvalidCastException here.
            var toy = (IRegionalValues)vm.GetToy();

            //add this information to a report
            var tol = SetToleranceDeviation.CreateUnset();
            // Only DynamicColorStops carry tolerance limits; each bound is copied into tol only
            // when present, so a stop set with just a high limit yields a high-only tolerance.
            var toleranceProvider = colorStops as DynamicColorStops;
            if (toleranceProvider != null)
            {
                if (toleranceProvider.HighTolerance != null)
                    tol.Set(tol.NewSetHigh(toleranceProvider.HighTolerance.Value));
                if (toleranceProvider.LowTolerance != null)
                    tol.Set(tol.NewSetLow(toleranceProvider.LowTolerance.Value));
            }
            var statistics = toy.ComputeRegionalValueStatistics();
            AddLength(PropertyStrings.Abs_Max, statistics.MaxAbs, null);
            // Only Min and Max are checked against the colorizer tolerance; the other statistics
            // rows are shown uncolored.
            AddLength(Strings.Min, statistics.Min, tol);
            AddLength(Strings.Max, statistics.Max, tol);
            AddLength(PropertyStrings.Avg, statistics.Avg, null);
            AddLength(PropertyStrings.RMS, statistics.Rms, null);
            // The count is cast to ulong to reuse AddLong's formatting.
            AddLong(PropertyStrings.Count, (ulong)statistics.Count, 0);
        }

        protected void AddFitGraphToReport(IFitDetailsBindable fitDetails)
        {
            // The chart is a WPF control, and WPF objects must be created and used on the thread
            // that owns them, so the work is marshalled through the injected dispatcher.
            IoC.Current.Container.GetInstance<IDispatcher>().Invoke(
                new Action(() =>
                {
                    var chartView = new ErrorSetChartView { ShowChartTitle = true };
                    var vm = new ErrorSetChartViewModel
                    {
                        FacadeHolder = fitDetails,
                    };

                    chartView.DataContext = vm;
                    // Prepares the view for report output, passing 12 to
                    // ConfigureViewForReporting.
                    chartView.ConfigureViewForReporting(12);

                    // Word 2007 output gets a fixed large size; other report output fixes only the
                    // height; otherwise only the width is fixed for a thumbnail.
                    if (ReportGenerator.ForReport && ReportGenerator.ReportFormat == ReportFormats.MicrosoftWord_2007)
                    {
                        chartView.Height = 400;
                        chartView.Width = 900;
                    }
                    else if (ReportGenerator.ForReport)
                    {
                        chartView.Height = 200;
                    }
                    else
                    {
                        //the height is automatically sized for a thumbail image if the user just loads/creates a report
                        chartView.Width = 300;
                    }
                    // Added as a standalone element rather than a table row.
                    ReportGenerator.AddElement(chartView);
                }));
        }

        /// <summary>
        /// Adds a row listing the names of the contributors
        /// </summary>
        protected void AddContributorsIfApplicable(PhysicalToy pt)
        {
            // Nothing is added when there are no contributors.
            var contributors = pt.GetContributors();
            if (contributors.Any())
            {
                var accumulator = new StringBuilder();
                foreach (var contributor in contributors)
                {
                    // Each contributor is cast to Toy for its name, so every contributor must be a
                    // Toy or the cast throws.
                    accumulator.Append(((Toy)contributor).Name);
                    accumulator.Append(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    accumulator.Append(" ");
                }
                if (accumulator.Length > 0)
                {
                    // Drops the last two appended characters, e.g. "A, B, " becomes "A, B" with a
                    // comma list separator.
                    accumulator.Remove(accumulator.Length - 2, 2);
                    AddRightAlignedString(Strings.Sources, accumulator.ToString());
                }
            }
        }
    }
}
