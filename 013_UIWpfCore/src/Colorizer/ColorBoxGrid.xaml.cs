/*
 * Draws a vertical color bar in a Grid. Each stop instruction becomes a star row sized by its
 * share of the bar, with a thin tick line and an optional label. A background border behind all
 * rows paints a top-to-bottom gradient bound to each stop's above and below colors. Callers build
 * rows with CreateGridTicks before calling SetBackgroundColor. When editing is allowed, hovering
 * previews a highlight color on the stop under the pointer, and a left click opens that stop's
 * color editor, freezing previews until it closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces.Data;
using UI.Localization;
using UI.WpfCore.Converters.ColorConverters;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;

namespace UI.WpfCore.Colorizer
{
    public partial class ColorBoxGrid
    {
        /// <summary>
        /// The registered default is 0, but the constructor sets 14. Each label copies the value
        /// when it is created, so a change affects only labels built afterwards.
        /// </summary>
        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register("LabelFontSize", typeof (int), typeof (ColorBoxGrid), new PropertyMetadata(0));

        /// <summary>
        /// Column indices for the bar, ticks and labels, read once from ColorBoxColumnSettings and
        /// used by every placement call.
        /// </summary>
        private readonly ColorBoxColumnSettings _settings;
        /// <summary>
        /// Empty means not yet loaded. The first mouse setup fills it from application resources
        /// and keeps it, so later resource changes are not seen.
        /// </summary>
        private System.Drawing.Color _highlightColor = System.Drawing.Color.Empty;

        public ColorBoxGrid()
        {
            InitializeComponent();
            _settings = ColorBoxColumnSettings.SetupColumnSettings(this);
            LabelFontSize = 14;
            IsHitTestVisible = true;
        }


        public int LabelFontSize
        {
            get { return (int) GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }


        public bool CreateTickLabels { get; set; }

        /// <summary>
        /// Removes every child, including any background border or invalid overlay, along with all
        /// rows.
        /// </summary>
        private void ClearGridTicks()
        {
            Children.Clear();
            RowDefinitions.Clear();
        }

        /// <summary>
        /// Gives one star row per instruction, weighted by DecimalPercentOfBar, so 0.25 and 0.75
        /// take a quarter and three quarters of the height. The tick is created before its row is
        /// added because CreateTickMark uses the current row count as the row index.
        /// </summary>
        public void CreateGridTicks(List<IColorBarStopInstruction> instructions)
        {
            ClearGridTicks();
            foreach (var instruction in instructions)
            {
                CreateTickMark(instruction);
                RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(instruction.DecimalPercentOfBar, GridUnitType.Star)
                });
            }
        }

        /// <summary>
        /// Runs before its row exists, so the first instruction lands in row 0, the next in row 1,
        /// and names follow that index. A Top tick is aligned to the row's bottom, any other to its
        /// top.
        /// </summary>
        private void CreateTickMark(IColorBarStopInstruction stopInstruction)
        {
            var index = RowDefinitions.Count;
            var verticalAlignment = stopInstruction.TickMark.VerticalAlignment == TickMarkVerticalAlignment.Top
                ? VerticalAlignment.Bottom
                : VerticalAlignment.Top;

            var tickMark = CreateTickMark(stopInstruction.TickMark);
            var atScaleBar = $"AtGridStep{index}";
            tickMark.Name = "TickMark" + atScaleBar;
            tickMark.VerticalAlignment = verticalAlignment;
            Children.Add(tickMark);

            SetRow(tickMark, index);
            SetColumn(tickMark, _settings.TickIndex);
            SetColumnSpan(tickMark, _settings.TickSpan);

            if (!CreateTickLabels)
                return;

            var tickLabel = CreateTickLabel(stopInstruction);
            tickLabel.Name = "TickLabel" + atScaleBar;
            tickLabel.VerticalAlignment = verticalAlignment;

            Children.Add(tickLabel);
            SetRow(tickLabel, index);
            SetColumn(tickLabel, _settings.LabelIndex);
        }

        /// <summary>
        /// A one-unit-high border showing only its top edge. The -1 top margin lifts it by that
        /// unit, and the right margin keeps 2 units clear.
        /// </summary>
        private Border CreateTickMark(TickMark tickMark)
        {
            return new Border
            {
                Opacity = tickMark.Opacity,
                Margin = new Thickness(0, -1, 2, 0),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Height = 1,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
        }

        /// <summary>
        /// Virtual so a derived grid can supply another label element, while CreateTickMark still
        /// sets its name, row, column and alignment. The negative vertical margins let the text
        /// reach 10 units past its row.
        /// </summary>
        protected virtual FrameworkElement CreateTickLabel(IColorBarStopInstruction instruction)
        {
            var label = instruction.TickMark.Label;
            return new TextBlock
            {
                FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/UI.WpfCore;component/"), "./Fonts/#Myriad CAD"),
                FontWeight = FontWeights.Normal,
                FontSize = LabelFontSize,
                Margin = new Thickness(5, -10, 0, -10),
                Text = label.Text,
                HorizontalAlignment = HorizontalAlignment.Left,
                Opacity = label.Opacity
            };
        }

        /// <summary>
        /// Must follow CreateGridTicks, because the border spans RowDefinitions.Count rows and
        /// nothing is cleared here. The gradient runs from top (0) to bottom (1), ZIndex -1 keeps
        /// it behind ticks and labels, and mouse editing is wired only when requested.
        /// </summary>
        public void SetBackgroundColor(List<ColorizedStopInstructionViewModel> instructions, 
            bool allowEditAboveBelowOnMouseClick)
        {
            GradientStopCollection gradientStops = CreateColorizedGradient(instructions);

            var border = CreateBorder();
            border.Background = new LinearGradientBrush
            {
                GradientStops = gradientStops,
                StartPoint = new Point(0.5, 0),
                EndPoint = new Point(0.5, 1)
            };

            if (allowEditAboveBelowOnMouseClick)
                SetupMouseOverColorBarBehavior(instructions, border);

            Children.Add(border);
            SetRow(border, 0);
            if (RowDefinitions.Count > 0)
                SetRowSpan(border, RowDefinitions.Count);
            SetColumn(border, _settings.ColorBarIndex);
            SetZIndex(border, -1);
        }

        private Border CreateBorder()
        {
            return new Border
            {
                BorderThickness = new Thickness(1)
            };
        }

        /// <summary>
        /// Enter and move both refresh the preview, leave clears it, and a left click opens the
        /// editor for the previewed stop. The handlers live on this border and are dropped when the
        /// children are cleared.
        /// </summary>
        private void SetupMouseOverColorBarBehavior(List<ColorizedStopInstructionViewModel> instructions, Border border)
        {
            if (_highlightColor.IsEmpty)
                _highlightColor = GetHighlightColorFromResource();
            
            // A copy, so later changes to the caller's list do not reach the handlers.
            var descendingColorizedInstructions = instructions.ToList();
            border.MouseLeftButtonDown += (_, _) =>
            {
                PopEditGridColorDialog();
            };
            border.MouseEnter += (_, _) =>
            {
                OnMouseEnterPreviewIntersectedColor(descendingColorizedInstructions);
            };
            border.MouseMove += (_, _) =>
            {
                OnMouseEnterPreviewIntersectedColor(descendingColorizedInstructions);
            };
            border.MouseLeave += (_, _) =>
            {
                OnMouseLeaveDisablePreview();
            };
            border.IsHitTestVisible = true;
        }

        /// <summary>
        /// Copies the ARGB channels of the ControlHighlightColor brush. A missing resource, or one
        /// that is not a SolidColorBrush, gives white.
        /// </summary>
        private System.Drawing.Color GetHighlightColorFromResource()
        {
            if (Application.Current.Resources["ControlHighlightColor"] is SolidColorBrush resourceBrush)
            {
                System.Windows.Media.Color mediaColor = resourceBrush.Color;
                
                return System.Drawing.Color.FromArgb(
                    mediaColor.A, 
                    mediaColor.R, 
                    mediaColor.G, 
                    mediaColor.B);
            }
            return System.Drawing.Color.White;
        }

        /// <summary>
        /// Adds up band heights (fraction times ActualHeight) from the top. A Y between the bottom
        /// of band i and the bottom of band i+1 selects instruction i+1; anything else, including
        /// the first band, falls back to instruction 0, so the list must not be empty. Example:
        /// fractions 0.25 and 0.75 on a 200-unit grid end at 50 and 200, so Y=120 selects the
        /// second stop and Y=30 the first.
        /// </summary>
        private SelectedStop GetAdjacentStops(List<ColorizedStopInstructionViewModel> descendingColorizedInstructions, 
            Point mousePosition)
        {
            double gridH = ActualHeight;
            double cumulativeY = 0;
            SelectedStop selectedStop = null;
            
            for (int i = 0; i < descendingColorizedInstructions.Count; i++)
            {
                double heightI = descendingColorizedInstructions[i].DecimalPercentOfBar * gridH;
                cumulativeY += heightI;

                if (i < descendingColorizedInstructions.Count - 1)
                {
                    ColorizedStopInstructionViewModel next = descendingColorizedInstructions[i + 1];
                    double heightNext = next.DecimalPercentOfBar * gridH;
                    double boundaryY = cumulativeY + heightNext;

                    // If Y lies between the end of item i and the end of item i+1
                    if (mousePosition.Y >= cumulativeY && mousePosition.Y <= boundaryY)
                    {
                        selectedStop = new SelectedStop(next, _highlightColor);
                        break;
                    }
                }
            }
            selectedStop ??= new SelectedStop(descendingColorizedInstructions[0], _highlightColor);
            return selectedStop;
        }

        private SelectedStop LastSelectedStop { get; set; }

        /// <summary>
        /// Ignored while the editor is open. State changes only when the pointer enters a different
        /// stop, so moving within one band does not reapply the preview. The old preview is
        /// cancelled before the new one is enabled.
        /// </summary>
        private void OnMouseEnterPreviewIntersectedColor(List<ColorizedStopInstructionViewModel> descendingColorizedInstructions)
        {
            if (InEditColor)
                return;
            
            var pos = Mouse.GetPosition(this);
            var selectedStop = GetAdjacentStops(descendingColorizedInstructions, pos);
            if (selectedStop.Equals(LastSelectedStop))
                return;
            
            if (!selectedStop.Equals(LastSelectedStop))
            {
                LastSelectedStop?.DisablePreview();
                LastSelectedStop = selectedStop;
                LastSelectedStop.EnablePreview();
            }
        }

        /// <summary>
        /// While the editor is open, the selection is left for the dialog-close handler to reset.
        /// </summary>
        private void OnMouseLeaveDisablePreview()
        {
            if (InEditColor)
                return;
            
            LastSelectedStop?.DisablePreview();
            LastSelectedStop = null;
        }

        private bool InEditColor { get; set; }

        /// <summary>
        /// A click with no previewed stop does nothing. Otherwise InEditColor is set first so the
        /// mouse handlers cannot change the selection. The editor is then built from the previewed
        /// stop, and both its cancel and close events reset that state before the dialog is shown.
        /// </summary>
        private void PopEditGridColorDialog()
        {
            if (LastSelectedStop == null)
                return;
            
            new AsyncDelegateCommand(async _ =>
            {
                InEditColor = true;
                var viewBoss = (ViewBoss)LastSelectedStop.CreateColorEditor();
                viewBoss.CancelDialog += (_, _) => OnEditColorDialogClosed();
                viewBoss.CloseDialog += (_, _) => OnEditColorDialogClosed();
                
                await viewBoss.Show();
            }).Execute(null);
        }

        /// <summary>
        /// Clearing LastSelectedStop makes the next mouse move start a new preview, even on the
        /// same stop.
        /// </summary>
        private void OnEditColorDialogClosed()
        {
            InEditColor = false;
            LastSelectedStop = null;
        }

        /// <summary>
        /// Pairs one colorized stop with its above and below edit-dialog view models, captured at
        /// construction, and the preview color. Equality is by the wrapped view model object, which
        /// lets the mouse handlers tell a new stop from a repeated hit.
        /// </summary>
        private class SelectedStop
        {
            private ColorizedStopInstructionViewModel Stop { get; }
            private readonly EditColorizerStopColorDialogViewModel _editAboveStopsColorDialog;
            private readonly EditColorizerStopColorDialogViewModel _editBelowStopsColorDialog;
            private readonly System.Drawing.Color _previewColor;

            public SelectedStop(ColorizedStopInstructionViewModel stop, System.Drawing.Color highlightColor)
            {
                Stop = stop;
                _editAboveStopsColorDialog = Stop.AboveColor.CreateEditColorDialog;
                _editBelowStopsColorDialog = Stop.BelowColor.CreateEditColorDialog;
                _previewColor = highlightColor;
            }
            
            public void EnablePreview()
            {
                _editAboveStopsColorDialog.Color = _previewColor;
                _editBelowStopsColorDialog.Color = _previewColor;
            }

            /// <summary>
            /// Undoes a preview by running the Cancel command of both captured dialogs.
            /// </summary>
            public void DisablePreview()
            {
                _editAboveStopsColorDialog.Cancel.Execute(null);
                _editBelowStopsColorDialog.Cancel.Execute(null);
            }

            /// <summary>
            /// Cancels the preview first, then reads CreateEditColorDialog again, passing the below
            /// color's dialog before the above color's.
            /// </summary>
            public EditColorizerGridColorsDialogViewModel CreateColorEditor()
            {
                DisablePreview();
                return new EditColorizerGridColorsDialogViewModel(
                    Stop.BelowColor.CreateEditColorDialog,
                    Stop.AboveColor.CreateEditColorDialog);
            }


            private bool Equals(SelectedStop other)
            {
                return ReferenceEquals(Stop, other.Stop);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                if (obj.GetType() != GetType())
                    return false;
                return Equals((SelectedStop) obj);
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(Stop);
            }
        }
        /// <summary>
        /// Keeps a running offset from the top. Each instruction adds its above color at its band's
        /// start and its below color at its band's end, so every band fades from above to below.
        /// Example: fractions 0.25 and 0.75 give stops at 0 and 0.25, then at 0.25 and 1.0. A null
        /// color adds no stop, but the offset still advances.
        /// </summary>
        private GradientStopCollection CreateColorizedGradient(List<ColorizedStopInstructionViewModel> instructions)
        {
            var gradientStops = new GradientStopCollection();
            double offset = 0;
            foreach (var instr in instructions)
            {
                var above = instr.AboveColor;
                var below = instr.BelowColor;

                if (above != null)
                {
                    gradientStops.Add(CreateGradientStop(offset, above));
                }

                if (below != null)
                {
                    gradientStops.Add(CreateGradientStop(offset + instr.DecimalPercentOfBar, below));
                }

                offset += instr.DecimalPercentOfBar;
            }

            return gradientStops;
        }

        /// <summary>
        /// The stop's color is bound one-way to the picker's Color through a drawing-to-media
        /// converter, so color changes redraw the bar without a rebuild.
        /// </summary>
        private GradientStop CreateGradientStop(double percentOfBar, StopColorPickerVm vm)
        {
            var stop = new GradientStop {Offset = percentOfBar};
            var b = new Binding
            {
                Source = vm,
                Path = new PropertyPath("Color"),
                Converter = new DrawingColorToMediaColorConverter(),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            BindingOperations.SetBinding(stop, GradientStop.ColorProperty, b);
            return stop;
        }

        /// <summary>
        /// Clears ticks, labels, gradient and rows. It then shows the localized invalid text, bold,
        /// white and rotated 90 degrees, in the tick column over a border whose brush is looked up
        /// dynamically from the InvalidColorBarBackgroundBrush resource.
        /// </summary>
        public void SetupInvalidColorBar()
        {
            ClearGridTicks();
            var backgroundBorder = CreateBorder();
            backgroundBorder.SetResourceReference(BackgroundProperty, "InvalidColorBarBackgroundBrush");
            Children.Add(backgroundBorder);
            SetColumn(backgroundBorder, _settings.ColorBarIndex);
            SetZIndex(backgroundBorder, -1);

            var textBlock = new TextBlock
            {
                Text = PropertyStrings.Invalid,
                FontWeight = FontWeights.Bold,
                Foreground = Brushes.White,
                LayoutTransform = new RotateTransform {Angle = 90},
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };

            Children.Add(textBlock);
            SetRow(textBlock, 0);
            SetColumn(textBlock, _settings.TickIndex);
        }
    }
}
