/*
 * Builds the WPF elements that show one drawing item on a page, choosing a wrapper and an inner
 * view from the runtime type of the item's view model. Most branches put a content view inside an
 * IDrawingItemView wrapper, usually a DrawingItemWrapper with a chosen adorner type, and add the
 * wrapper to the returned list. Callouts also add a leader line element ahead of their wrapper.
 * Graphical items are laid out at the model's size, given a graphics context from the drawing view
 * model and asked to replace their graphics with an image. After the switch, every returned
 * element gets the item view model as DataContext and its ZIndex.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Interfaces;
using UI.Interfaces.UI;
using Size = System.Windows.Size;
using Thickness = System.Windows.Thickness;
using UI.Reporting.Wpf.Reports;
using UI.Reporting.Wpf.ViewModels;
using UI.Reporting.Wpf.Views;

namespace UI.Reporting.Wpf.Helpers
{
    public static  class DrawingItemViewFactory
    {
        /// <summary>
        /// Static, so one ReportFactory instance serves every call; it is used only by the table
        /// branch to build that table's report items.
        /// </summary>
        private static readonly ReportFactory ReportFactory = new ReportFactory();
        /// <param name="readOnly">before things are made read only, we need to make a copy of textboxes so we can update fields in those properly</param>
        public static List<FrameworkElement> Factory(DrawingItemBaseToyViewModel toyVm, DrawingViewModel drawingViewModel, bool readOnly)
        {
            // Holds the wrapper chosen by the branch below; the inner content view is then placed
            // in it with SetContent and the wrapper is added to the result.
            IDrawingItemView view = null;
            var result = new List<FrameworkElement>();
            // Used only in the table branch, to look up the report options view model through its
            // ViewModelManager.
            var facade = toyVm.Facade;

            switch (toyVm)
            {
                case DrawingGraphicalBaseToyViewModel drawingGraphicalViewModel:
                    view = new DrawingItemWrapper(toyVm, AdornerType.ResizeAndRotate);
                    var control = new DrawingGraphicsWithControlsView();

                    // Measuring and arranging at the model's Width by Height gives the new control
                    // a layout before it is in any visual tree; a 200 by 100 model arranges it in
                    // Rect(0, 0, 200, 100).
                    var controlSize = new Size(drawingGraphicalViewModel.Width, drawingGraphicalViewModel.Height);
                    control.Measure(controlSize);
                    control.Arrange(new Rect(controlSize));

                    // Defaults to BestFitView; only cross-section graphical items switch to
                    // CrossSectionView.
                    GraphicViewRole role = GraphicViewRole.BestFitView;
                    if (drawingGraphicalViewModel is DrawingCrossSectionGraphicalViewToyViewModel)
                    {
                        role = GraphicViewRole.CrossSectionView;
                    }
                    // The context is created for the control's 3D view attach point and the item's
                    // toy; the cast throws InvalidCastException if Toy is not a
                    // DrawingGraphicalBase.
                    var graphicsContext = drawingViewModel.GetInitializedGraphicsForView(control.GraphicsView3D.AttachPoint, (GARSALIA.Data.Metrology.Drawings.DrawingGraphicalBase)drawingGraphicalViewModel.Toy);
                    graphicsContext.GraphicViewRole = role;

                    // The view model receives the context and the control before the DataContexts
                    // are bound and before the graphics are replaced by an image.
                    drawingGraphicalViewModel.SetGraphicsContext(graphicsContext, control);

                    control.GraphicsView3D.DataContext = graphicsContext;
                    control.GraphicsControlsView.DataContext = graphicsContext;

                    // Runs last, after both inner views have the graphics context as their
                    // DataContext.
                    control.ReplaceGraphicsWithImage();

                    view.SetContent(control);
                    result.Add((FrameworkElement)view);
                    break;
                // Callouts return two elements, the leader line first and then the wrapper. The
                // wrapper is RotateOnly with scale on, so its content sits in a filling Viewbox,
                // and SetContent is told to follow the callout's size changes.
                case DrawingCalloutToyViewModel calloutViewModel:
                    var dLine = new DrawingLeaderLineView(calloutViewModel);
                    result.Add(dLine);
                    view = new DrawingItemWrapper(toyVm, AdornerType.RotateOnly, true);
                    Control callout;
                    // Regional value callouts use the slim view; every other callout data model
                    // uses the full callout view.
                    if (calloutViewModel.DataVM is CalloutRegionalValueToyViewModel)
                    {
                        callout = new DrawingCalloutSlimView();
                    }
                    else
                    { 
                        callout = new DrawingCalloutView();
                    }
                    callout.DataContext = calloutViewModel;
                    view.SetContent(callout, true);
                    result.Add((FrameworkElement)view);
                    break;
                // Annotations dispatch on AnnotationType: lines get a LineItemWrapper, content
                // regions a ContentRegionWrapper, and the other shapes a resizable and rotatable
                // DrawingItemWrapper.
                case DrawingAnnotationToyViewModel annotationViewModel:
                    FrameworkElement annotation = null;
                    switch (annotationViewModel.AnnotationType)
                        {
                            case GARSALIA.Data.Metrology.AnnotationType.TextBox:
                            view = new DrawingItemWrapper(toyVm, AdornerType.ResizeAndRotate);
                            annotation = new DrawingTextBoxView();
                            // In read-only mode the text box binds to a copy whose page number is
                            // set to this drawing's page and whose RtbPageField is updated; the
                            // copy is also added to the drawing's
                            // TextBoxAnnotationViewModelsForReporting list. In edit mode the view
                            // binds the annotation's own view model.
                            if (readOnly)
                            {
                                var copiedVm = ((TextBoxAnnotationViewModel)annotationViewModel.AnnotationVm).CreateCopy();
                                copiedVm.PageNumber = drawingViewModel.PageNumber;
                                copiedVm.UpdateField(typeof(RtbPageField));
                                drawingViewModel.TextBoxAnnotationViewModelsForReporting.Add(copiedVm);
                                annotation.DataContext = copiedVm;
                            }
                            else
                            {
                                annotation.DataContext = annotationViewModel.AnnotationVm;
                            }

                            break;
                        case GARSALIA.Data.Metrology.AnnotationType.Ellipse:
                            view = new DrawingItemWrapper(toyVm, AdornerType.ResizeAndRotate);
                            annotation = new DrawingEllipseView();
                            annotation.DataContext = annotationViewModel.AnnotationVm;
                            break;
                        case GARSALIA.Data.Metrology.AnnotationType.Rectangle:
                            view = new DrawingItemWrapper(toyVm, AdornerType.ResizeAndRotate);
                            annotation = new DrawingRectangleView();
                            annotation.DataContext = annotationViewModel.AnnotationVm;
                            break;
                        case GARSALIA.Data.Metrology.AnnotationType.Line:
                            view = new LineItemWrapper(annotationViewModel);
                            annotation = new DrawingLineView();
                            annotation.DataContext = annotationViewModel.AnnotationVm;
                            break;
                        case GARSALIA.Data.Metrology.AnnotationType.Image:
                            view = new DrawingItemWrapper(toyVm, AdornerType.ResizeAndRotate);
                            annotation = new DrawingImageView();
                            annotation.DataContext = annotationViewModel.AnnotationVm;
                            break;
                        case GARSALIA.Data.Metrology.AnnotationType.ContentRegion:
                            view = new ContentRegionWrapper(toyVm);
                            annotation = new DrawingContentRegionView();
                            annotation.DataContext = annotationViewModel.AnnotationVm;
                            break;
                    }

                    view.SetContent(annotation);
                    result.Add((FrameworkElement)view);
                    break;
                case DrawingTableToyViewModel drawingTableViewModel:
                    // The last argument is the inverse of readOnly, and the same table view model
                    // is handed to the wrapper.
                    view = new DrawingTableItemWrapper(drawingTableViewModel, AdornerType.ResizeAndRotate, true, !readOnly);
                    var stackPanel = new StackPanel();
                    var toy = (GARSALIA.Data.Metrology.ReportItemToy)drawingTableViewModel.TypedToy.GetItemsToy();
                    // Report items come from the item toy's report target, its frame of reference
                    // and its options view model; the `as` cast yields null when the looked-up
                    // view model is not a ReportItemOptionsToyViewModel.
                    foreach (var item in ReportFactory.GetReportItems(toy.GetItemToReport(), drawingTableViewModel.Facade, facade.ViewModelManager.ViewModelForToy(toy.GetReportOptions()) as ReportItemOptionsToyViewModel, toy.GetFrameOfReference()))
                    {
                        stackPanel.Children.Add(item);
                        // Every item after the first gets a 5-unit top margin while the first
                        // keeps its own, so three items are spaced as none, 5, 5.
                        if (stackPanel.Children.Count > 1)
                        {
                            item.Margin = new Thickness(0, 5, 0, 0);
                        }
                    }
                    view.SetContent(stackPanel);
                    result.Add((FrameworkElement)view);
                    break;
                case DrawingColorBarToyViewModel drawingColorBarToyViewModel:
                    view = new DrawingItemWrapper(toyVm, AdornerType.ResizeAndRotate);
                    var colorBar = new DrawingColorBarView();
                        colorBar.DataContext = drawingColorBarToyViewModel;
                    view.SetContent(colorBar);
                    result.Add((FrameworkElement)view);
                    break;
                default:
                    // Any other item type is shown as a yellow grid at least 300 by 300 inside a
                    // resizable and rotatable wrapper.
                    view = new DrawingItemWrapper(toyVm, AdornerType.ResizeAndRotate);
                    IDrawingItemView dView = view;
                    var viewGrid = new Grid { Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow), MinWidth = 300, MinHeight = 300 };
                    dView.SetContent(viewGrid);
                    result.Add((FrameworkElement)view);
                    break;
            }
            // This replaces the DataContext of each returned element, the leader line included,
            // with the item view model; inner content views keep the DataContext set on them
            // above.
            foreach (FrameworkElement item in result)
            {
                item.DataContext = toyVm;
                Panel.SetZIndex(item, toyVm.ZIndex);
            }
            return result;
        }
    }
}
