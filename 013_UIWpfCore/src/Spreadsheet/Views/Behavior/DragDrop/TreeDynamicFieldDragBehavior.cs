using System.Drawing.Imaging;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Point = System.Windows.Point;
using UI.Interfaces.Spreadsheet;
using Telerik.Windows.DragDrop;
using telerik=Telerik.Windows.Controls;
using UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Provider;
using System;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.DragDrop;

/// <summary>
/// Behavior to enable dragging RadTreeViewItems containing IDynamicData items onto the spreadsheet
/// </summary>
public class TreeDynamicFieldDragBehavior : Behavior<telerik.RadTreeView> {
    private FrameworkElement _dragVisual;
    private bool _isDragging;

    /// <summary>
    /// Gets or sets the drag visual background color
    /// </summary>
    public SolidColorBrush DragVisualBackgroundColor { get; set; }

    /// <summary>
    /// Gets or sets the drag visual opacity
    /// </summary>
    public double DragVisualOpacity { get; set; } = 0.6;

    protected override void OnAttached() {
        base.OnAttached();
        // The tree's own drag-drop is turned off so that only the drag started in OnMouseMove
        // runs, carrying an IDropContextProvider payload.
        AssociatedObject.IsDragDropEnabled = false;
        AssociatedObject.MouseMove += OnMouseMove;
        AssociatedObject.DragOver += DragOver;
        DragDropManager.AddDragDropCompletedHandler(AssociatedObject, OnDragCompleted);
        DragDropManager.AddGiveFeedbackHandler(AssociatedObject, OnGiveFeedback);
    }

    /// <summary>
    /// Marks every drag over the tree as a no-drop, so a drag that starts in the tree cannot drop
    /// back into it.
    /// </summary>
    private void DragOver(object sender, System.Windows.DragEventArgs e) {
        // Prevent the TreeView from adding items during drag-drop operations from tree view
        e.Effects = System.Windows.DragDropEffects.None;
        e.Handled = true;
    }

    private void OnGiveFeedback(object sender, Telerik.Windows.DragDrop.GiveFeedbackEventArgs e) {
        e.SetCursor(Cursors.Arrow);
        e.Handled = true;
    }

    /// <summary>
    /// Runs when the drag ends, whether it was dropped or cancelled, so the next mouse move can
    /// start a new drag.
    /// </summary>
    private void OnDragCompleted(object sender, DragDropCompletedEventArgs e) {
        // Reset state after drag completion
        _isDragging = false;
        _dragVisual = null;
        Mouse.SetCursor(Cursors.Arrow);
    }

    protected override void OnDetaching() {
        AssociatedObject.MouseMove -= OnMouseMove;
        AssociatedObject.DragOver -= DragOver;
        DragDropManager.RemoveDragDropCompletedHandler(AssociatedObject, OnDragCompleted);
        DragDropManager.RemoveGiveFeedbackHandler(AssociatedObject, OnGiveFeedback);

        // Clean up resources
        _dragVisual = null;
        base.OnDetaching();
    }

    /// <summary>
    /// Starts a drag when the left button is held over a tree item whose DataContext is
    /// IDynamicData. _isDragging makes the extra mouse moves during a drag do nothing.
    /// </summary>
    private void OnMouseMove(object sender, MouseEventArgs e) {
        try {
            if (_isDragging) {
                return;
            }
            if (e.LeftButton != MouseButtonState.Pressed) {
                return;
            }
            var position = e.GetPosition(AssociatedObject);
            // The hit test returns the innermost element under the pointer, so the loop walks up
            // the visual tree to the item that owns it.
            var element = AssociatedObject.InputHitTest(position) as DependencyObject;
            // Find the RadTreeViewItem that was clicked
            while (element is not null && element is not telerik.RadTreeViewItem) {
                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            }
            if (element is telerik.RadTreeViewItem sourceItem) {
                // Check if it's a tree view item with domain
                if (sourceItem.DataContext is IDynamicData domainHolder) {
                    _isDragging = true;
                    _dragVisual = CreateDragVisual(sourceItem);

                    IDropContextProvider dropData;

                    // Get or create the drag data
                    if (domainHolder is IDropContextProvider dropContextProvider) {
                        dropData = dropContextProvider;
                    } else if (domainHolder is IDynamicDataField field) {
                        dropData = HeaderableDropContextProvider.CreateForSingleDataField(field);
                    } else {
                        // IDynamicData that is neither a provider nor a field starts no drag, so
                        // _isDragging and _dragVisual are cleared here.
                        _isDragging = false;
                        _dragVisual = null;
                        return;
                    }

                    // The drop target reads the payload back under the "DragData" key, so that key
                    // must match on both sides.
                    var data = DragDropPayloadManager.GeneratePayload(null);
                    // Store the domain object as drag data
                    data.SetData("DragData", dropData);
                    // Start the drag operation
                    var initialOffset = new System.Windows.Point(0, 0);
                    var overlayerOffset = new System.Windows.Point(0, 20);
                    // The drag visual sits 20 pixels below the pointer.
                    DragDropManager.DoDragDrop(sourceItem, data, System.Windows.DragDropEffects.Move, System.Windows.DragDropKeyStates.None,
                        _dragVisual, initialOffset, overlayerOffset);
                    // Reset cursor after drag completes
                    Mouse.SetCursor(Cursors.Arrow);
                    // Clearing the state here, as well as in OnDragCompleted, covers whichever of
                    // the two runs last.
                    _dragVisual = null;
                    _isDragging = false;
                    e.Handled = true;
                }
            }
        } catch (Exception) {
            // Any failure resets the drag state so the next mouse move can start a new drag.
            _isDragging = false;
            _dragVisual = null;
        }
    }

    /// <summary>
    /// Builds a detached border holding an optional 12x12 icon and the item name, measured and
    /// arranged by hand because it is never added to a layout pass.
    /// </summary>
    private FrameworkElement CreateDragVisual(telerik.RadTreeViewItem sourceItem) {
        // Create a visual representation with cubby image and domain name
        var  dataItem = sourceItem.DataContext;
        var border = new Border {
            Background = DragVisualBackgroundColor,
            BorderBrush = new SolidColorBrush(Colors.LightGray),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(3),
            Padding = new Thickness(8, 4, 8, 4),
            Opacity = DragVisualOpacity
        };

        if (dataItem is IDynamicData dynamicData) {
            // Add cubby image if it's a cubby
            var stackPanel = new StackPanel {
                Orientation = Orientation.Horizontal, Margin = new Thickness(2)
            };
            if (dataItem is IDynamicDataFieldWithInstance cubbyVm && cubbyVm.Instance is not null) {
                var image = new ContentControl {
                    Width = 12, Height = 12, Margin = new Thickness(0, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center
                };
                // Try to get the cubby image from the same resource dictionary
                if (AssociatedObject.Resources["CubbyViewModelTemplate"] is HierarchicalDataTemplate
                    cubbyImageTemplate) {
                    // Borrows only the template of the first ContentControl in the Grid that the
                    // resource template builds; any other shape leaves the icon empty.
                    if (cubbyImageTemplate.LoadContent() is FrameworkElement {} frameworkElement) {
                        if (frameworkElement is Grid {Children.Count: > 0} gridElement) {
                            if (gridElement.Children[0] is ContentControl {} contentControl) {
                                image.Template = contentControl.Template;
                            }
                        }
                    }
                }

                stackPanel.Children.Add(image);
            }

            // Add domain name
            var textBlock = new TextBlock {
                Text = dynamicData.Name, Foreground = new SolidColorBrush(Colors.White), VerticalAlignment = VerticalAlignment.Center,
                FontWeight = FontWeights.SemiBold
            };
            stackPanel.Children.Add(textBlock);
            border.Child = stackPanel;
        }
        // The width is fixed at 200, so long names are clipped rather than widening the visual.
        border.Width = 200;

        // Measure and arrange the visual
        border.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
        border.Arrange(new Rect(0, 0, border.DesiredSize.Width, border.DesiredSize.Height));
        return border;
    }
}
