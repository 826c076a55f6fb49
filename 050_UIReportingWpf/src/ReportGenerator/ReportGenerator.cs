/*
 * Drives report generation for every output format. GenerateReport walks each report section of a
 * report toy, records its header settings and applies its drawing template if it has one. It then
 * turns each report item into an IReport through ReportFactory, which writes through this
 * generator's abstract providers and AddElement. After all sections it calls FinalizeAndExport and
 * then CleanUp, and returns the output path. Subclasses supply the providers, element placement
 * and export; the page and header hooks do nothing unless overridden.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Reporting.Reports;
using UI.Reporting.Wpf.Reports;

namespace UI.Reporting.Wpf.ReportGenerator
{
    public abstract class ReportGenerator : IReportGenerator
    {
        private readonly ReportFactory _reportFactory = new ReportFactory();
        public IFacade Facade { get; private set; }
        private IReportToyViewModel _reportToyViewModel;

        protected string _reportFileName;

        protected HeaderInformation _currentHeaderInfo;

        /// <summary>
        /// False until GenerateReport has stored a view model.
        /// </summary>
        public bool ConsolidateTables => _reportToyViewModel?.ConsolidateTables ?? false;

        public bool ForReport { get; protected set; } = true;

        #region Colors

        /// <summary>
        /// These colors are read once, when the class is first used. Without a running Application
        /// or the resource key, a color falls back to Transparent, and a resource that isn't a
        /// Color makes the cast throw.
        /// </summary>
        public static readonly Color ReportForegroundColor = (Color)(Application.Current?.TryFindResource("ReportingForegroundColor") ?? Colors.Transparent);
        public static readonly Color ReportAccent1Color = (Color)(Application.Current?.TryFindResource("ReportingAccent1Color") ?? Colors.Transparent);
        public static readonly Color ReportAccent2Color = (Color)(Application.Current?.TryFindResource("ReportingAccent2Color") ?? Colors.Transparent);
        public static readonly Color ReportAccent3Color = (Color)(Application.Current?.TryFindResource("ReportingAccent3Color") ?? Colors.Transparent);
        public static readonly Color HeaderColor = (Color)(Application.Current?.TryFindResource("ReportingHeaderBackgroundColor") ?? Colors.Transparent);
        public static readonly Color ContrastForegroundColor = (Color)(Application.Current?.TryFindResource("ReportingHeaderForegroundColor") ?? Colors.Transparent);
        public static readonly Color BorderColor = (Color)(Application.Current?.TryFindResource("ReportingBorderColor") ?? Colors.Transparent);
        public static readonly Color IntermediateHeaderColor = (Color)(Application.Current?.TryFindResource("ReportingIntermediateHeaderBackgroundColor") ?? Colors.Transparent);
        public static readonly Color ReportingFrameCellBackgroundColor = (Color)(Application.Current?.TryFindResource("ReportingFrameCellBackgroundColor") ?? Colors.Transparent);

        /// <summary>
        /// Uses the same resource key as ReportForegroundColor.
        /// </summary>
        public static readonly Color DataCellBackground = (Color)(Application.Current?.TryFindResource("ReportingBackgroundColor") ?? Colors.Transparent);
        public static readonly Color DataCellForeground = (Color)(Application.Current?.TryFindResource("ReportingForegroundColor") ?? Colors.Transparent);

        public static readonly Color InToleranceColor = (Color)(Application.Current?.TryFindResource("ReportingInToleranceColor") ?? Colors.Transparent);
        public static readonly Color OutOfToleranceColor = (Color)(Application.Current?.TryFindResource("ReportingOutOfToleranceColor") ?? Colors.Transparent);
        public static readonly Color UnknownColor = (Color)(Application.Current?.TryFindResource("ReportingUnknownToleranceColor") ?? Colors.Transparent);

        #endregion

        /// <summary>
        /// Returns null without producing anything when there is no view model. The view model must
        /// be stored before the path is built, because GenerateReportFullPath reads its
        /// ReportFormat.
        /// </summary>
        public string GenerateReport(IReportToyViewModel reportToyViewModel, string reportFileName = "")
        {
            if (reportToyViewModel == null) return null;
            _reportToyViewModel = reportToyViewModel;

            _reportFileName = GenerateReportFullPath(reportFileName);

            foreach (ReportSectionToy reportSection in _reportToyViewModel.GetToy().GetDescendentToysOfType<ReportSectionToy>())
            {
                // Sections that don't have a ReportSectionToyViewModel are skipped entirely.
                if (Facade.ViewModelManager.ViewModelForToy(reportSection) is ReportSectionToyViewModel rvm)
                {
                    // Replaced for each section, so header settings never carry over from the
                    // previous section.
                    _currentHeaderInfo = new HeaderInformation(reportSection.HeaderText, reportSection.IncludeHeader);

                    if (Facade.ViewModelManager.ViewModelForToy(rvm.Template) is DrawingToyViewModel drawVm)
                    {
                        SetPageTemplate(drawVm); // puts the drawing on the page so that we can get reportable properties
                    }

                    // Children that aren't ReportItemToy instances are dropped before processing.
                    ProcessReportItems(reportSection.Children
                        .Select(c => c.GetToy() as ReportItemToy)
                        .Where(r => r != null).ToList());
                }
            }

            // CleanUp runs after export; the base version cleans up the drawing provider.
            FinalizeAndExport();
            CleanUp();

            return _reportFileName;
        }

        /// <summary>
        /// The explicit cast throws if an item's options view model is of another type. Items for
        /// which the factory returns no report are skipped and leave AllowConsolidation as it was.
        /// </summary>
        private void ProcessReportItems(List<ReportItemToy> reportItems)
        {
            foreach (ReportItemToy reportItem in reportItems)
            {
                ReportItemOptionsToyViewModel options = (ReportItemOptionsToyViewModel)Facade
                    .ViewModelManager
                    .ViewModelForToy(reportItem
                    .GetReportOptions());

                FrameToy frame = reportItem.GetFrameOfReference();
                MetrologyBuildingToy itemToAdd = reportItem.GetItemToReport();

                // The last argument is true only when the whole report is an SPC report.
                IReport report = _reportFactory.GetReport(itemToAdd, Facade, options,
                    frame, this, _reportToyViewModel.GetToy() is SPCReportToy);
                if (report == null) continue;

                // A new page starts when the subclass asks for one per item or when the item's
                // options request a page break. The page is named after the table title, or after
                // the item's name for reports that aren't tables.
                if (_newPageForEachItem || ((options is ReportItemOptionsPageBreakToyViewModel pbOptions) && pbOptions.StartNewPageValue.BuildingValue))
                {
                    InitializeNewPage((report as TableReport)?.TableTitle() ?? itemToAdd.Name);
                    TableReportProvider.AllowConsolidation = false; // We just made a new worksheet page, we don't need the next table to create a new page
                }
                report.GenerateReportItems();
                // Set after generation, so the value the next item sees depends only on whether
                // this item was a table. The false set after a page break applies only while this
                // item generates.
                TableReportProvider.AllowConsolidation = report is TableReport;
            }
        }

        /// <summary>
        /// Valid only after GenerateReport has stored the view model; before that it throws
        /// NullReferenceException.
        /// </summary>
        public ReportFormats ReportFormat => _reportToyViewModel.ReportFormat;

        /// <summary>
        /// Subclasses override this to put every report item on its own page.
        /// </summary>
        protected virtual bool _newPageForEachItem => false;

        public abstract DrawingReportProvider DrawingReportProvider { get; }
        public abstract TableReportProvider TableReportProvider { get; }

        #region Abstract

        protected abstract void FinalizeAndExport();

        public abstract void AddElement(FrameworkElement newElement, string comments = null, bool addVerticalFlowSpacing = false);

        #endregion

        protected ReportGenerator(IFacade facade)
        {
            Facade = facade;
        }

        /// <summary>
        /// Overrides should call the base method so that the drawing provider is still cleaned up.
        /// </summary>
        protected virtual void CleanUp()
        {
            DrawingReportProvider.CleanUp();
        }


        #region Virtual

        public virtual void SetPageTemplate(DrawingToyViewModel drawVm) { }

        public virtual void AddHeaderIfNeeded() { }

        public virtual void InitializeNewPage(string pageName = null) { }

        #endregion

        #region Static

        /// <summary>
        /// Black at alpha 50 of 255 gives a faint overlay anchored to the bottom center.
        /// </summary>
        public static FrameworkElement GetDemoWatermark()
        {
            return new TextBlock()
            {
                FontSize = 25,
                FontWeight = FontWeights.Bold,
                Text = PropertyStrings.NotForResale,
                Foreground = new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)),
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(5),
            };
        }

        #endregion

        #region Privates

        /// <summary>
        /// A supplied name keeps its folder and base name, but its extension is swapped for the one
        /// the format declares. For example, "out/run.txt" becomes "out/run." plus that extension,
        /// and a bare "run.txt" yields a relative "run." plus the extension.
        /// </summary>
        private string GenerateReportFullPath(string reportFileName = "")
        {
            if (!string.IsNullOrWhiteSpace(reportFileName))
                reportFileName = Path.Combine(Path.GetDirectoryName(reportFileName) ?? string.Empty,
                                 Path.GetFileNameWithoutExtension(reportFileName));
            string extension = EnumHelper.GetAttribute<FileExtensionAttribute, ReportFormats>(_reportToyViewModel.ReportFormat).Extension;
            int i = 1;
            if (!string.IsNullOrWhiteSpace(reportFileName)) return reportFileName + "." + extension;

            // With no name, numbered names are tried in the temp folder starting at 1. The first
            // name that is either absent or not locked wins, so an existing unlocked file with
            // that name is reused.
            string path = System.IO.Path.GetTempPath();
            string fileName;
            while (true)
            {
                fileName = $@"{path}{Strings.Report}{i}.{extension}";
                if (!File.Exists(fileName) || !fileName.IsFileLocked())
                {
                    break;
                }

                i++;
            }

            return fileName;
        }

        #endregion

    }

    // Used to override header settings
    public class HeaderInformation
    {
        /// <summary>
        /// Can be changed after construction, unlike HeaderText.
        /// </summary>
        public bool NeedsHeader { get; set; }
        public string HeaderText { get; }

        public HeaderInformation(string headerText, bool includeHeader)
        {
            HeaderText = headerText;
            NeedsHeader = includeHeader;
        }
    }
}
