/*
 * Lays report content out on fixed WPF pages and writes the finished report as an XPS or PDF file.
 * Each page is its own FixedDocument held in _docList. AddElement measures each incoming element
 * against the height left in the current page's content panel and starts a new page when the
 * element does not fit. InitializeNewPage builds the page grid, the optional template drawing, the
 * margins and the watermark, then records the usable area that later measurements compare against.
 * FinalizeAndExport drops an empty trailing page, wraps the documents in one FixedDocumentSequence
 * and exports it, with PDF going through an intermediate XPS file; all WPF work is marshalled
 * through the dispatcher taken from the container.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Xps.Packaging;
using PdfSharp.Xps;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Graphics3D.ViewModels;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using Thickness = System.Windows.Thickness;
using VerticalAlignment = System.Windows.VerticalAlignment;
using UI.Reporting.Wpf.ViewModels;
using UI.Reporting.Wpf.Views;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.Logging;
using Size = System.Windows.Size;

namespace UI.Reporting.Wpf.ReportGenerator
{
    public class WpfReportGenerator : ReportGenerator
    {
        /// <summary>
        /// One FixedDocument per page, in page order; FinalizeAndExport references them in this
        /// order inside the sequence.
        /// </summary>
        private readonly List<FixedDocument> _docList = new List<FixedDocument>();
        /// <summary>
        /// Receives every element passed to AddElement, including comment wrappers, whether or not
        /// ForReport is set; CleanUp empties it.
        /// </summary>
        private readonly List<FrameworkElement> _generatedElements = new List<FrameworkElement>();
        /// <summary>
        /// Incremented by GetNewPage and decremented when CleanupUnusedFlowPage drops an empty
        /// trailing page; template pages pass it to DrawingViewModel.
        /// </summary>
        private int _pageNum;

        /// <summary>
        /// Bottom margin given to an element when AddElement is called with addVerticalFlowSpacing.
        /// </summary>
        public const int VerticalFlowSpacing = 20;

        /// <summary>
        /// Height of the current page's content area (page height minus the content panel's top and
        /// bottom margins), set by InitializeNewPage and zeroed when the trailing page is dropped.
        /// </summary>
        private double _availableHeight;
        private double _availableWidth;

        /// <summary>
        /// Null until the first page exists; GetNewPage sets it back to null and InitializeNewPage
        /// then assigns the fresh panel, so content can only be added after InitializeNewPage.
        /// </summary>
        private StackPanel _currContentPanel;
        /// <summary>
        /// When set, every new page draws this template and uses the larger of its margins and the
        /// panel margins.
        /// </summary>
        private DrawingToyViewModel _currentPageTemplate;

        private PageOrientation _currentPageOrientation;
        private Size _currentPageSize;

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(WpfReportGenerator));
        private FixedDocumentSequence theReport;

        /// <summary>
        /// Until SetPageTemplate is called, pages are landscape with the Letter size taken from the
        /// page layout settings.
        /// </summary>
        public WpfReportGenerator(IFacade facade, bool forReport = true) : base(facade)
        {
            ForReport = forReport;

            _drawingReportProvider = new WpfDrawingReportProvider(this);
            _tableReportProvider = new WpfTableReportProvider(this);

            _pageNum = 0;
            _availableHeight = 0;
            _availableWidth = 0;
            _currContentPanel = null;
            _currentPageTemplate = null;
            _currentPageOrientation = PageOrientation.Landscape;
            var pageSize =
                OverwriteSettingsProfile<PageLayoutSettings>.Instance.GetSizeForPageSettings(
                    _currentPageOrientation, PaperKind.Letter.ToString());
            _currentPageSize = new Size(pageSize.Width, pageSize.Height);
        }

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        private IDispatcher Dispatcher => IoC.Current.Container.GetInstance<IDispatcher>();

        public double AvailableWidth => _availableWidth;
        /// <summary>
        /// Height still free on the current page. Example: 800 high page with 45 margins gives 710;
        /// after 300 of content, 410 remain.
        /// </summary>
        public double AvailableHeight => _availableHeight - ContentHeight;

        /// <summary>
        /// DesiredSize includes the panel's own margin, so it is subtracted again. Example:
        /// children totalling 300 with 45 margins measure as 390, giving 300.
        /// </summary>
        private double ContentHeight => _currContentPanel != null
            ? MeasureUiElement(_currContentPanel).Height - _currContentPanel.Margin.Top - _currContentPanel.Margin.Bottom
            : 0;

        public int PageNum => _pageNum;

        public List<FrameworkElement> GeneratedElements => _generatedElements;

        private WpfDrawingReportProvider _drawingReportProvider;

        public override DrawingReportProvider DrawingReportProvider => _drawingReportProvider;

        private WpfTableReportProvider _tableReportProvider;

        public override TableReportProvider TableReportProvider => _tableReportProvider;

        public bool PageIsInitialized => _currContentPanel != null;
        /// <summary>
        /// With no page yet the null-conditional count is null, so this is false, not true.
        /// </summary>
        public bool PageIsEmpty => _currContentPanel?.Children.Count == 0;

        /// <summary>
        /// Switches orientation and size to the template's and starts a new page right away; an
        /// empty current page is discarded by GetNewPage.
        /// </summary>
        public override void SetPageTemplate(DrawingToyViewModel drawVm)
        {
            _currentPageTemplate = drawVm;
            _currentPageOrientation = drawVm.PageOrientation;
            var size = drawVm.GetPageMediaSize();
            _currentPageSize = new Size(size.Width, size.Height);
            InitializeNewPage();
        }

        /// <summary>
        /// Called at the start of AddElement for each element, but only emits a header once per
        /// NeedsHeader request.
        /// </summary>
        public override void AddHeaderIfNeeded()
        {
            if (_currentHeaderInfo?.NeedsHeader != true)
            {
                return;
            }

            Dispatcher.Invoke(() =>
            {
                var headerRect = new Border
                {
                    Background = new SolidColorBrush(HeaderColor),
                    BorderBrush = new SolidColorBrush(BorderColor)
                };
                headerRect.BorderThickness = new Thickness(2);

                var textBlock = new TextBlock
                {
                    Foreground = Brushes.White,
                    FontFamily = TableReportProvider.TitleFont,
                    FontSize = 16,
                    FontWeight = FontWeights.Bold,
                    Text = _currentHeaderInfo.HeaderText,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    LineHeight = double.NaN,
                };

                headerRect.Child = textBlock;
                headerRect.Margin = new Thickness(0, 0, 0, 10);
                // Must be cleared before AddElement, which calls back into this method; otherwise
                // the header would be added again recursively.
                _currentHeaderInfo.NeedsHeader = false;
                AddElement(headerRect);
            });
        }

        protected override void FinalizeAndExport()
        {
            Dispatcher.Wait();
            Dispatcher.Invoke(() =>
            {
                // Runs before the count check so a blank last page is dropped first and, if it was
                // the only one, replaced by a fresh page below.
                CleanupUnusedFlowPage();

                //guarantee at least one document in the list, because otherwise we can't export an XPS
                if (_docList.Count == 0)
                {
                    InitializeNewPage();
                }

                // Receives the final page count after the empty trailing page has been removed.
                _drawingReportProvider.DrawingPostProcessing(_docList.Count);

                // Kept in a field so the export methods below work on the same sequence.
                theReport = new FixedDocumentSequence();
                foreach (var doc in _docList)
                {
                    var dRef = new DocumentReference();
                    dRef.SetDocument(doc);
                    theReport.References.Add(dRef);
                }
            });
            Dispatcher.Wait();

            //flush the weak-memory queue, so all subscribed events will have been removed and 
            //the panes will be properly disposable later
            //this is just done to help with the agressive memory management during report generation
            Facade.GraphicsPaneMgr.WaitForQueueToCatchUp();

            // Any format other than PDF is written as XPS.
            if (ReportFormat == ReportFormats.PDF)
            {
                ExportToPdf(theReport);
            }
            else
            {
                ExportToXps(theReport);
            }
        }

        /// <summary>
        /// Removes a trailing flow page that was created but never received any content (for example, a
        /// page boundary reached exactly at a content element boundary). Only drops the page when nothing
        /// rendered into its content panel.
        /// </summary>
        private void CleanupUnusedFlowPage()
        {
            // False when no page exists, because the null count does not compare equal to zero.
            // Zeroing _availableHeight keeps AvailableHeight from reporting space on a page that
            // no longer exists.
            if (_currContentPanel?.Children.Count == 0 && _docList.Count > 0)
            {
                _availableHeight = 0;
                _docList.RemoveAt(_docList.Count - 1);
                _pageNum--;
            }
        }

        private void ExportToPdf(FixedDocumentSequence theReport)
        {
            Dispatcher.Invoke(() =>
            {
                // Intermediate file beside the target, e.g. report.pdf becomes report.xps.
                string xpsFileName = Path.ChangeExtension(_reportFileName, "xps");

                try
                {
                    try
                    {
                        using (var xpsDoc = new XpsDocument(xpsFileName, FileAccess.Write, CompressionOption.Normal))
                        {
                            // Writes the paginator of the sequence, and the fallback below
                            // serializes that same paginator.
                            XpsDocument.CreateXpsDocumentWriter(xpsDoc).Write(theReport.DocumentPaginator);
                        }
                    }
                    catch (Exception ex) when (IsFontSubsettingFailure(ex))
                    {
                        WriteXpsWithoutFontSubsetting(xpsFileName, theReport.DocumentPaginator, ex);
                    }

                    // Reopens the XPS just written and converts it into the requested PDF file.
                    PdfSharp.Xps.XpsModel.XpsDocument pdfDoc = PdfSharp.Xps.XpsModel.XpsDocument.Open(xpsFileName);
                    XpsConverter.Convert(pdfDoc, _reportFileName, 0);
                    pdfDoc.Close();
                }
                finally
                {
                    // always remove the intermediate XPS, even if conversion throws
                    TryDeleteFile(xpsFileName);
                }
            });
        }

        private void ExportToXps(FixedDocumentSequence theReport)
        {
            Dispatcher.Invoke(() =>
            {
                try
                {
                    using (var xpsDoc = new XpsDocument(_reportFileName, FileAccess.Write, CompressionOption.Normal))
                    {
                        // Writes the sequence itself straight to the target file; no intermediate
                        // file is involved.
                        XpsDocument.CreateXpsDocumentWriter(xpsDoc).Write(theReport);
                        xpsDoc.Close();
                    }
                }
                catch (Exception ex) when (IsFontSubsettingFailure(ex))
                {
                    WriteXpsWithoutFontSubsetting(_reportFileName, theReport, ex);
                }
            });
        }

        /// <summary>
        /// Determines whether an XPS export failure is the WPF font subsetter failing to parse an embedded
        /// font. The whole exception chain is inspected.
        /// </summary>
        private static bool IsFontSubsettingFailure(Exception ex)
        {
            // Walks the InnerException chain, so a FileFormatException wrapped at any depth
            // counts; any FileFormatException matches, whatever its cause.
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                if (current is FileFormatException)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rewrites the XPS document entirely embedding fonts (no subsetting). This is the fallback used
        /// when the WPF font subsetter fails on a system font that is in a format it cannot parse.
        /// </summary>
        private void WriteXpsWithoutFontSubsetting(string xpsFileName, object serializedObject, Exception originalException)
        {
            // Logs the original exception, removes the partly written file, then serializes again
            // with subsetting policy None. Errors from this second attempt are not caught here.
            logger.Warn("XPS font subsetting failed while generating '" + _reportFileName +
            "'. Retrying with font subsetting disabled (embedding full fonts). " +
            $"This usually means a system font is in a format the WPF subsetter cannot parse, " +
            $"often after a Windows font update.", originalException);

            TryDeleteFile(xpsFileName);

            using (var xpsDoc = new XpsDocument(xpsFileName, FileAccess.Write, CompressionOption.Normal))
            {
                var xpsSerializationManager =
                    new System.Windows.Xps.Serialization.XpsSerializationManager(
                        new System.Windows.Xps.Serialization.XpsPackagingPolicy(xpsDoc), false);
                xpsSerializationManager.SetFontSubsettingPolicy(System.Windows.Xps.Serialization.FontSubsetterCommitPolicies.None);
                xpsSerializationManager.SaveAsXaml(serializedObject);
                xpsDoc.Close();
            }
        }

        /// <summary>
        /// Swallows and logs delete failures so that, when called from a finally block, it cannot
        /// hide an exception already being thrown.
        /// </summary>
        private static void TryDeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Failed to delete intermediate report file '" + filePath + "'.", ex);
            }
        }

        /// <summary>
        /// Empties each page's children on the dispatcher so elements are released, but keeps the
        /// document list itself.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();

            _generatedElements.Clear();
            Dispatcher.Invoke(() =>
            {
                //clear the contents, but keep document around to cleanup later in the main thread
                foreach (var page in _docList.SelectMany(document => document.Pages))
                {
                    page.Child.Children.Clear();
                }
            });
        }

        /// <summary>
        /// A non-blank comment wraps the element with a small centered caption below it. When
        /// ForReport is false the element is only collected, never placed on a page. Otherwise it
        /// goes on the current page or, if it is taller than AvailableHeight, on a new one.
        /// Example: 410 left and a 450 high element opens a new page.
        /// </summary>
        public override void AddElement(FrameworkElement newElement, string comments = null, bool addVerticalFlowSpacing = false)
        {
            // emit the per-table/page header just before the first content element of this report
            AddHeaderIfNeeded();

            Dispatcher.Invoke(() =>
            {
                if (!string.IsNullOrWhiteSpace(comments))
                {
                    var rowWrapper = new StackPanel();
                    // The wrapper takes over the element's margin so spacing is kept while the
                    // caption sits tight under it.
                    rowWrapper.Margin = newElement.Margin;
                    newElement.Margin = new Thickness(0); //move the margin to our holder panel
                    rowWrapper.Orientation = Orientation.Vertical;
                    rowWrapper.Children.Add(newElement);
                    rowWrapper.Children.Add(new TextBlock
                    {
                        Text = comments,
                        FontFamily = TableReportProvider.RobotoMonoFont,
                        FontSize = 9,
                        HorizontalAlignment = HorizontalAlignment.Center
                    });
                    newElement = rowWrapper;
                }

                _generatedElements.Add(newElement);
                if (ForReport)
                {
                    // if the report hasn't been started yet, or paging is the desired behavior
                    bool isFirstReportItem = false;
                    // Only an element that had to create the first page skips the fit check; a
                    // page already opened by SetPageTemplate still gets the check.
                    if (!PageIsInitialized)
                    {
                        InitializeNewPage();
                        // since this is the first report item, it will have a fixed page even if it's huge, so don't bother letting it measure first
                        isFirstReportItem = true;
                    }
                    if (addVerticalFlowSpacing)
                    {
                        // Applied before measuring so the spacing counts toward the fit check.
                        newElement.Margin = new Thickness(newElement.Margin.Left, newElement.Margin.Top, newElement.Margin.Right, VerticalFlowSpacing);
                    }

                    Size childSize = MeasureUiElement(newElement);
                    // After a page break the element is added to the new page without measuring
                    // again, so one taller than a whole page still overflows it.
                    if (!isFirstReportItem && childSize.Height > AvailableHeight)
                    {
                        InitializeNewPage();
                    }

                    _currContentPanel.Children.Add(newElement);
                }
            });
        }

        /// <summary>
        /// Removes an empty trailing page first, so consecutive calls do not pile up blank pages.
        /// Clears _currContentPanel afterwards, so the caller must create a new panel before
        /// content is added.
        /// </summary>
        public FixedPage GetNewPage(PageOrientation orientation, Size size)
        {
            FixedPage fp = null;
            Dispatcher.Invoke(() =>
            {
                CleanupUnusedFlowPage();

                var fd = new FixedDocument();
                _docList.Add(fd); //doc must be added to be out of a weird measuring state
                fd.DocumentPaginator.PageSize = size;

                //create new page, add it to doc
                fp = new FixedPage { Width = fd.DocumentPaginator.PageSize.Width, Height = fd.DocumentPaginator.PageSize.Height };
                var pc = new PageContent();
                pc.Child = fp;
                fd.Pages.Add(pc);
            });
            // Counted outside the dispatcher call, after the document has been added.
            _pageNum = _pageNum + 1;
            _currContentPanel = null;

            return fp;
        }

        /// <summary>
        /// Builds one page: a white grid sized to the page, the brush resources content can look
        /// up, the content panel and, when licensing requires it, a watermark. Ends by recording
        /// the usable width and height.
        /// </summary>
        public override void InitializeNewPage(string pageName = null)
        {
            Dispatcher.Invoke(() =>
            {
                //get new page, setup size
                var fp = GetNewPage(_currentPageOrientation, _currentPageSize);

                //setup main grid, background for cover page, and page resources
                var mainGrid = new Grid
                {
                    Background = Brushes.White,
                    Width = fp.Width,
                    Height = fp.Height,
                    Resources =
                    {
                        {"PrimaryForegroundBrush", new SolidColorBrush(ReportForegroundColor)},
                        {"AccentDepth1Brush", new SolidColorBrush(ReportAccent1Color)},
                        {"AccentDepth2Brush", new SolidColorBrush(ReportAccent2Color)},
                        {"AccentDepth3Brush", new SolidColorBrush(ReportAccent3Color)}
                    }
                };
                fp.Children.Add(mainGrid);

                //create content panel: stackpanel to put all the content vertically
                _currContentPanel = new StackPanel();
                if (_currentPageTemplate != null) //if there's a page template, use the page template for page border and margin
                {
                    // The template drawing gets the current page number and is registered for the
                    // post-processing pass FinalizeAndExport runs with the final page count.
                    DrawingViewModel drawVm = new DrawingViewModel(_pageNum);
                    DrawingView drawView = new DrawingView(drawVm);
                    drawVm.LoadFromToy(_currentPageTemplate.Toy, true);
                    _drawingReportProvider.AddDrawingViewForPostProcessing(drawView);
                    mainGrid.Children.Add(drawView);

                    //use the larger margin between current panel margin and page template panel margin
                    Thickness currPanelMargin = (Thickness)drawVm.ViewModel.PageMargin;
                    Thickness templatePanelMargin = (Thickness)drawVm.ViewModel.GetPageMarginFromContentRegion(new UI.Interfaces.UI.Size(fp.Width, fp.Height));
                    // Each side takes the larger value. Example: template left 60 and panel left
                    // 45 give 60.
                    _currContentPanel.Margin = new Thickness(Math.Max(templatePanelMargin.Left, currPanelMargin.Left),
                        Math.Max(templatePanelMargin.Top, currPanelMargin.Top),
                        Math.Max(templatePanelMargin.Right, currPanelMargin.Right),
                        Math.Max(templatePanelMargin.Bottom, currPanelMargin.Bottom));
                }
                else //use normal, default margin
                {
                    _currContentPanel.Margin = new Thickness(45);
                }

                mainGrid.Children.Add(_currContentPanel);

                // The watermark is added when the product is unlicensed or running on a demo
                // license.
                if (!Inspire.IsLicensed || IoC.Current.Container.GetInstance<ILicenseAndAnalyticsWrapper>()?.DemoLicense == true)
                {
                    mainGrid.Children.Add(GetDemoWatermark());
                }

                // Example: a 1056 by 816 page with 45 margins leaves 726 of height and 966 of
                // width.
                _availableHeight = fp.Height - _currContentPanel.Margin.Top - _currContentPanel.Margin.Bottom;
                _availableWidth = fp.Width - _currContentPanel.Margin.Left - _currContentPanel.Margin.Right;
            });
        }

        /// <summary>
        /// pass in a UIElement in order to get the size it will need in the current report version
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public Size MeasureUiElement(UIElement element)
        {
            // Null measures as zero, so ContentHeight-style callers need no checks.
            if (element == null)
            {
                return new Size(0, 0);
            }

            // Width is limited to the content width and height is unbounded, so the result is the
            // element's full height for the fit check.
            var desiredSize = new Size(AvailableWidth, double.PositiveInfinity); //for now let's ignore the actual available height, and look for the full size
            // For a Viewbox the child is measured directly, giving the child's natural size rather
            // than the Viewbox's scaled size.
            if (element is Viewbox vb)
            {
                vb.Child.Measure(desiredSize);
                return vb.Child.DesiredSize;
            }
            else
            {
                // DesiredSize includes the element's margin, so flow spacing added in AddElement
                // is part of the result.
                element.Measure(desiredSize);
                return element.DesiredSize;
            }
        }
    }
}
