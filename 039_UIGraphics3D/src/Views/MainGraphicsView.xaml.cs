using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonServiceLocator;
using System.Composition;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels;
using UI.Data.Data;
using UI.Graphics3D.ViewModels;
using UI.Graphics3D.Wpf.Views;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Injection;
using UI.Instruments.Views;
using UI.Settings;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using UI.BusinessLogic.Commands;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Reports;
using DragEventArgs = System.Windows.DragEventArgs;

namespace UI.Graphics3D.Views
{
    [Export]
    public partial class MainGraphicsView : UserControl, IViewWithGraphics, UI.Interfaces.UI.IView, ICanTakeScreenshots
    {
        /// <summary>
        /// The cast throws if DataContext is anything other than a MainGraphicsViewModel, so every
        /// member that reads ViewModel needs that view model already assigned.
        /// </summary>
        private MainGraphicsViewModel ViewModel => (MainGraphicsViewModel)DataContext;

        [ImportingConstructor]
        public MainGraphicsView(IServiceLocator serviceLocator)
        {
            // Under unit tests the XAML is not loaded and the pane manager startup call is
            // skipped, so named elements such as HudView may be null further down.
            if (!Globals.InUnitTest)
            {
                InitializeComponent();

                // This is a hack to get around a problem in MEF with GraphicsPaneMgrController not handling
                // multiple local Interfaces (IGraphicsPaneMgrController and IGraphicsPaneMgrProxy).  So SetDataContext
                // isn't getting called on the MEF registered instance.  This makes sure that the startup call is done
                // on that instance.
                serviceLocator.GetInstance<IGraphicsPaneMgrController>().OnAppStartup();
            }

            DataContextChanged += OnDataContextChanged;
            // The HUD calls back into this view whenever it resizes, so the label region follows
            // the HUD size as well as the pane and color bar sizes.
            if (HudView != null) HudView.ResizeAction = UpdateAutoArrangeRegion;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Registers this view with each new view model so that screenshot requests reach the
            // view that currently shows it.
            if (ViewModel != null) ViewModel.ViewForScreenshots = this;
        }

        public IGraphicsPaneViewModel GetGraphicsPaneViewModel => ViewModel.GraphicsPaneViewModel;

        public IColorBarOverlay GetColorBarOverlay => ViewModel.GraphicsPaneViewModel.ColorBarOverlay;

        public IGraphicSettings GetGraphicsSettings => ViewModel.GraphicsPaneViewModel.GraphicSettings;
        #region Drag and Drop
        private void Container_OnDrop(object sender, DragEventArgs e)
        {
            ResetDropBorder();
            // The border is reset before the drop logic runs so it is hidden even if that logic
            // throws.
            InnerDropLogic(e);
        }

        private void Container_OnDragEnter(object sender, DragEventArgs e)
        {
            // Only a drop that ValidDrop accepts shows the highlight border; anything else is
            // refused here with no effect and marked handled.
            if (ValidDrop(e) != null)
            {
                DropBorder.Visibility = Visibility.Visible;
                return;
            }

            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void Container_OnDragLeave(object sender, DragEventArgs e)
        {
            ResetDropBorder();
        }
        private void ResetDropBorder()
        {
            DropBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Dropped files are imported. A dropped measurement target is measured again, a cross
        /// section opens its (first) cut view, a drawing opens in the editor, and reports, watch
        /// windows and criteria windows are shown by their show actions.
        /// </summary>
        private void InnerDropLogic(DragEventArgs e)
        {
            IFacade facade = ViewModel.Facade;
            switch (ValidDrop(e))
            {
                case IDataObject data:
                    ((GraphicsPaneViewModel)ViewModel.GraphicsPaneViewModel).OnGraphicsPaneFilesDropped((string[])data.GetData(DataFormats.FileDrop));
                    break;
                case CrossSectionAnalysis analysis when analysis.GetSectionCutsOrdered().FirstOrDefault() is { } firstCut:
                    CrossSectionCutViewsManager.AddNewCutView(firstCut);
                    break;
                case CrossSectionCutToy cut:
                    CrossSectionCutViewsManager.AddNewCutView(cut);
                    break;
                case DrawingToy drawing:
                    IoC.Current.Container.GetInstance<IDrawingManager>().ShowEditor(drawing);
                    break;
                case Toy toy and not CrossSectionAnalysis:
                    UserAction action = toy switch
                    {
                        IMeasurementTarget => new RemeasureUserAction(facade),
                        ReportToy => new ShowReportUserAction(facade),
                        WatchWindowToy => new ShowWatchWindowUserAction(facade),
                        _ => new ShowCriteriaWindowUserAction(facade)
                    };
                    action.OverrideSelection = facade.ViewModelManager.ViewModelForCubby(toy.GetFirstHolderOfMe()).YieldList();
                    action.Execute(null);
                    break;
            }
        }

        /// <summary>
        /// Returns the dropped data or toy if it can be dropped here, otherwise null. Handles the TreeView First slot bug.
        /// </summary>
        private object ValidDrop(DragEventArgs e)
        {
            // Without a license nothing can be dropped on the pane.
            if (Inspire.IsLicensed == false)
            {
                return null;
            }

            // At the moment only native metrology toys are supported. No CAD or plan drag and drop.
            // First, try to get a tree view object from the arguments.
            IDataObject data = e.Data;
            if (data == null)
            {
                return null;
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // A file drop returns the whole data object rather than a toy, so callers must
                // handle both kinds of result.
                return data; // file
            }
            else if (DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) is TreeViewDragDropOptions tddOptions)
            {
                IEnumerable<ICubbyViewModel> draggedItemsResult = tddOptions.DraggedItems.OfType<ICubbyViewModel>();
                // Exactly one ICubbyViewModel must be dragged; zero or two or more items reject
                // the drop.
                if (draggedItemsResult == null || draggedItemsResult.ToList().Count != 1) // only one item can be dragged at a time, so if we have more than one valid, bail.
                {
                    return null;
                }

                var itemDropped = tddOptions.DraggedItems.OfType<ICubbyViewModel>().First();

                var toy = itemDropped.GetToy();
                // A measurement target is accepted only if it can be remeasured and a primary
                // instrument exists that is not measuring at the moment.
                if (toy is IMeasurementTarget)
                {
                    // Do not drag and drop if there's no measurement to be done.
                    if (!RemeasureUserAction.CanRemeasureToyVm(itemDropped.GetToyViewModel(ViewModel.Facade)))
                    {
                        return null;
                    }

                    // if the instrument is still measuring, block the drop.
                    IInstrumentToyViewModel inst = ViewModel.Facade.InstManager.PrimaryHudModel;
                    if (inst == null || inst.LiveInstrument.PerformingMeasurement)
                    {
                        return null;
                    }

                    return toy;
                }
                else if (toy is ReportToy)
                {
                    return toy;
                }
                else if (toy is DrawingToy)
                {
                    return toy;
                }
                else if (toy is WatchWindowToy)
                {
                    // A watch window is accepted only while it has an instrument.
                    return ((WatchWindowToy)toy).GetInstrument() != null ? toy : null;
                }
                else if (toy is CrossSectionCutToy || toy is CrossSectionAnalysis)
                {
                    return toy;
                }
                else if (toy is CriteriaWindowToy)
                {
                    return toy;
                }
            }

            return null;
        }
        #endregion
        #region Screenshot stuff

        /// <summary>
        /// Take screenshot sans the GfxControlsView controls
        /// </summary>
        /// <returns>Image</returns>
        public System.Drawing.Image TakeScreenshot()
        {
            Bitmap bitmapSource = null;

            // Waits on the dispatcher and then does all the capture work on it, because the visual
            // tree and its visibility can only be changed on the UI thread.
            var dispatcher = IoC.Current.Container.GetInstance<IDispatcher>();
            dispatcher.Wait();
            dispatcher.Invoke(new System.Action(() =>
            {
                // The HUD, side controls and toasts are hidden so they do not appear in the
                // captured image, and the same block shows them again afterwards.
                HudView.Visibility = Visibility.Collapsed;
                GfxControls.Visibility = Visibility.Collapsed;
                ToastOverlayView.Visibility = Visibility.Collapsed;

                // Renders at 96 DPI, so one device-independent unit maps to one pixel and the
                // bitmap matches ActualWidth and ActualHeight. An 800.4 x 600.6 pane, for example,
                // gives an 800 x 601 bitmap.
                RenderTargetBitmap bmp = new RenderTargetBitmap(Convert.ToInt32(ActualWidth), Convert.ToInt32(ActualHeight), 96.0, 96.0, PixelFormats.Pbgra32);
                bmp.Render(this);

                // WPF renders to premultiplied Pbgra32, and the output is converted to straight
                // Bgra32 so it matches the byte layout of Format32bppArgb in GDI+.
                FormatConvertedBitmap fcb = new FormatConvertedBitmap();
                fcb.BeginInit();
                fcb.Source = bmp;
                fcb.DestinationFormat = PixelFormats.Bgra32;
                fcb.EndInit();

                bitmapSource = new Bitmap(fcb.PixelWidth, fcb.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                var bitmapData = bitmapSource.LockBits(new Rectangle(System.Drawing.Point.Empty, bitmapSource.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                // The buffer size is stride times height, which is the length of the locked
                // region, and Int32Rect.Empty copies the whole source.
                fcb.CopyPixels(Int32Rect.Empty, bitmapData.Scan0, bitmapData.Height * bitmapData.Stride, bitmapData.Stride);

                bitmapSource.UnlockBits(bitmapData);

                HudView.Visibility = Visibility.Visible;
                GfxControls.Visibility = Visibility.Visible;
                ToastOverlayView.Visibility = Visibility.Visible;
            }));

            return bitmapSource;
        }
        #endregion

        public void Dispose()
        {
            DataContextChanged -= OnDataContextChanged;
            GraphicsPaneView.Dispose();
            CalloutView.Dispose();
        }
        #region Auto Arrange Region Management
        /// <summary>
        /// This sets the region in 2d screen space that is permitted for drawing the instrument hud.
        /// We occlude space in the hud by some size image drawn off to the right if there is a gfx spectrum adorner. 
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateAutoArrangeRegion();
        }

        private void ColorBar_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateAutoArrangeRegion();
        }

        /// <summary>
        /// Works out the screen area where HUD labels may be placed: it starts right of the side
        /// controls, ends left of the color bar, and is bounded by the HUD margin when that margin
        /// is non-empty.
        /// </summary>
        private void UpdateAutoArrangeRegion()
        {
            // Before layout the sizes can be NaN, and a region built from them would be
            // meaningless.
            if (ActualWidth.IsNaNOrInfinity() || ActualHeight.IsNaNOrInfinity())
            {
                return;
            }
            NRectangle enclosingRect = HudView.QueryAutoArrangeRegion(); // an imposing margin around the edges of the pane
            double minY = enclosingRect.TopLeft.Y;
            double minX = Math.Max(GfxControls.GetControlsWidth(), enclosingRect.TopLeft.X);
            // An empty HUD rectangle, with a largest dimension of 0 or less, means no margin
            // applies, so the full pane height is used.
            double maxY = enclosingRect.LargestDimension > 0 ? enclosingRect.BottomRight.Y : ActualHeight;
            double maxX = enclosingRect.LargestDimension > 0 ? Math.Min(enclosingRect.BottomRight.X, ActualWidth - ColorBar.ActualWidth) : ActualWidth - ColorBar.ActualWidth; // no need to account for the gfx controls because we never actually draw in that area when it is present
            NRectangle rect = new NRectangle();
            rect.SetCorners(new NVector2D(minX, minY), new NVector2D(maxX, maxY));
            ViewModel.GraphicsPaneViewModel.SetAutoArrangeRegion(rect);
        }

        #endregion
    }
}
