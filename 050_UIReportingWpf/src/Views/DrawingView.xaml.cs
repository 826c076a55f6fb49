/*
 * A drawing view whose ViewModel reads DataContext as DrawingViewModel, giving null for any other
 * type. Cleanup asks the view model to clean up, then disposes and removes each DrawingItemWrapper
 * in RawArea and finally empties MainGrid.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Reporting.Wpf.Helpers;
using UI.Reporting.Wpf.ViewModels;
using UI.WpfCore.Services;
using DrawingItemWrapper = UI.Reporting.Wpf.Helpers.DrawingItemWrapper;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingView.xaml
    /// </summary>
    public partial class DrawingView : UserControl
    {
        public DrawingViewModel ViewModel => this.DataContext as DrawingViewModel;

        public DrawingView(object dataContext)
        {
            // The data context is assigned before CommonInit, so it is already set when the XAML
            // loads.
            this.DataContext = dataContext;
            CommonInit();
        }

        public DrawingView()
        {
            CommonInit();
        }

        private void CommonInit()
        {
            InitializeComponent();
        }

        public void Cleanup(bool readOnly = false)
        {
            // All cleanup is passed as one delegate to the container's IDispatcher.
            IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
            {
                ViewModel.CleanUp(readOnly);

                //Clean up the individual wrappers
                foreach (var drawingItemWrapper in RawArea.Children.OfType<DrawingItemWrapper>().ToList())
                {
                    // Content may be null, and then no case below matches.
                    var child = drawingItemWrapper?.Content;

                    switch (child)
                    {
                        // A Viewbox has its inner child disposed; other disposable content is
                        // disposed directly, and anything else is only removed.
                        case Viewbox viewBox when viewBox.Child is IDisposable disposable:
                            disposable.Dispose();
                            break;
                        case IDisposable disposable:
                            disposable.Dispose();
                            break;
                    }

                    // ToList above took a snapshot, so removing wrappers here leaves the loop's
                    // sequence unchanged.
                    RawArea.Children.Remove(drawingItemWrapper);
                }

                MainGrid.Children.Clear();
            });
        }
    }
}
