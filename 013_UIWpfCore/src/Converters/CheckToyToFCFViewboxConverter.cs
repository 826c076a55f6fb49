/*
 * Turns a GDT view model into a scalable Viewbox that draws its feature control frame as text
 * blocks in an embedded font. The static helpers can also be called directly with a chosen
 * foreground resource and background color, which decide how the text is coloured. The same file
 * holds a template selector that gives a combo box a drop-down template for list items and a
 * different template for the closed box.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Helpers;
using Microsoft.Xaml.Behaviors.Media;
using System.Windows.Data;
using GARSALIA.Data.Metrology;

namespace UI.WpfCore.Converters
{
    /// <summary>
    /// converts a gdt check toy vm to an fcf viewbox
    /// </summary>
    public class CheckToyToFCFViewboxConverter : IValueConverter
    {
        /// <summary>
        /// converts a gdt check toy vm to an fcf viewbox
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Anything that is not a GDTViewModel, null included, yields null, so the bound target
            // shows nothing.
            if (value is not GDTViewModel gdtComponent)
            {
                return null;
            }

            return GetFeatureControlFrameViewbox(gdtComponent);
        }

        /// <summary>
        /// unused.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// gets a fcf viewbox
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        public static Viewbox GetFeatureControlFrameViewbox(GDTViewModel editor, string foregroundResource = "PrimaryForegroundBrush", Color? bgColor = null)
        {
            // Create fcf
            FeatureControlFrame output = FeatureControlFrame.CreateFeatureControlFrame(editor);
            
            // When no frame can be built, an empty Viewbox is returned rather than null, so
            // callers of this helper get a Viewbox to place.
            if (output == null)
            {
                return new();
            }
            
            return GetFeatureControlFrameVbox(output, foregroundResource, bgColor);
        }

        /// <summary>
        /// Builds a vertical panel holding a horizontal top row and, for two-tiered frames, a
        /// second row. Font sizes are fixed (80 for the main text, 60 for tolerances), and the
        /// enclosing Viewbox scales the whole frame to its space.
        /// </summary>
        public static Viewbox GetFeatureControlFrameVbox(FeatureControlFrame output, string foregroundResource = "PrimaryForegroundBrush", Color? bgColor = null)
        {
            // Get background
            Color localBgColor = bgColor ?? Colors.Transparent;

            StackPanel fcfPanel = new StackPanel();
            StackPanel sp = new StackPanel { Orientation = Orientation.Horizontal };
            // The font is taken from the Fonts folder of the UI.WpfCore assembly by pack URI. If
            // it is not found there, WPF falls back to a default font.
            Uri uri = new("pack://application:,,,/UI.WpfCore;component/");
            FontFamily fontFamily = new(uri, "./Fonts/#Y14.5M-2009");

            // With UseFeatureControlFrame the top row is the single string TopStart + TopEnd.
            // Otherwise only TopStart is shown, followed by an optional stacked tolerance block.
            if (output.UseFeatureControlFrame) {
                TextBlock mainCharP2 = new()
                {
                    FontFamily = fontFamily,
                    FontSize = 80,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = output.TopStart + output.TopEnd
                };
                // Only an exact match with Colors.Transparent sets a resource reference, so the
                // text follows the theme brush named by foregroundResource when resources change.
                // Any other background gets a fixed brush from
                // ForegroundContrastConverter.ConvertedObject, which picks white or black by
                // luminance.
                if (localBgColor == Colors.Transparent)
                {
                    mainCharP2.SetResourceReference(TextBlock.ForegroundProperty, foregroundResource);
                }
                else
                {
                    // Example: a pure red background has luminance 0.2126 × 1 = 0.2126, which is
                    // below 0.5, so the text is white.
                    mainCharP2.Foreground = new SolidColorBrush((Color)ForegroundContrastConverter.ConvertedObject(localBgColor, foregroundResource));
                }

                sp.Children.Add(mainCharP2);
            }
            else { 
                TextBlock mainChar = new()
                {
                    FontFamily = fontFamily,
                    FontSize = 80,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = output.TopStart
                };
                if (localBgColor == Colors.Transparent)
                {
                    mainChar.SetResourceReference(TextBlock.ForegroundProperty, foregroundResource);
                }
                else
                {
                    mainChar.Foreground = new SolidColorBrush((Color)ForegroundContrastConverter.ConvertedObject(localBgColor, foregroundResource));
                }

                sp.Children.Add(mainChar);

                // The tolerance block appears only when PlusTol is non-empty, and MinusTol is then
                // shown even if it is empty. A null PlusTol would throw on Length.
                if (output.PlusTol.Length > 0)
                {
                    // The 20 left margin separates the tolerance block from the main text.
                    StackPanel tol = new()
                    {
                        Margin = new Thickness(20, 0, 0, 0)
                    };
                    TextBlock topTol = new()
                    {
                        FontFamily = fontFamily,
                        FontSize = 60,
                        Text = output.PlusTol
                    };
                    // The -25 top margin pulls the lower tolerance up to sit just beneath the
                    // upper one at the smaller size.
                    TextBlock botTol = new()
                    {
                        Margin = new Thickness(0, -25, 0, 0),
                        FontFamily = fontFamily,
                        FontSize = 60,
                        Text = output.MinusTol
                    };
                    if(localBgColor == Colors.Transparent)
                    {
                        topTol.SetResourceReference(TextBlock.ForegroundProperty, foregroundResource);
                    }
                    else
                    {
                        topTol.Foreground = new SolidColorBrush((Color)ForegroundContrastConverter.ConvertedObject(localBgColor, foregroundResource));
                    }
                    if (localBgColor == Colors.Transparent)
                    {
                        botTol.SetResourceReference(TextBlock.ForegroundProperty, foregroundResource);
                    }
                    else
                    {
                        botTol.Foreground = new SolidColorBrush((Color)ForegroundContrastConverter.ConvertedObject(localBgColor, foregroundResource));
                    }

                    tol.Children.Add(topTol);
                    tol.Children.Add(botTol);

                    sp.Children.Add(tol);
                }
            }

            fcfPanel.Children.Add(sp);

            // Two-tiered frames add a second row with BottomString, and its -6.5 top margin tucks
            // it against the first row.
            if (output.TwoTiered) { 
                StackPanel scd = new() {
                    Margin = new Thickness(0, -6.5, 0, 0),
                    Orientation = Orientation.Horizontal
                };
                TextBlock tierCdString = new()
                {
                    FontFamily = fontFamily,
                    FontSize = 80,
                    Text = output.BottomString
                };
                if (localBgColor == Colors.Transparent)
                {
                    tierCdString.SetResourceReference(TextBlock.ForegroundProperty, foregroundResource);
                }
                else
                {
                    tierCdString.Foreground = new SolidColorBrush((Color)ForegroundContrastConverter.ConvertedObject(localBgColor, foregroundResource));
                }

                scd.Children.Add(tierCdString);

                fcfPanel.Children.Add(scd);
            }

            // The Viewbox stretches the fixed-size text to whatever size its container gives, so
            // the font sizes above set proportions only.
            return new()
            {
                Child = fcfPanel
            };
        }
    }

    /// <summary>
    /// to make the content of a control use a dropdown template and the box itself use a selected template
    /// </summary>
    public class ComboBoxTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DropDownTemplate
        {
            get; set;
        }

        public DataTemplate SelectedTemplate
        {
            get; set;
        }

        public DataTemplate NullTemplate
        {
            get; set;
        }

        /// <summary>
        /// A container that sits inside a ComboBoxItem belongs to the open drop-down list and gets
        /// DropDownTemplate. The content in the closed box has no ComboBoxItem ancestor and gets
        /// SelectedTemplate. The item itself is never examined, so null items get the same choice.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (GetVisualParent<ComboBoxItem>(container) != null)
            {
                return DropDownTemplate;
            }

            return SelectedTemplate;
        }

        /// <summary>
        /// Walks up the visual tree, starting with the object itself, until an element of type T is
        /// found. It returns null when the root is passed or when childObject is not a
        /// DependencyObject.
        /// </summary>
        private T GetVisualParent<T>(object childObject) where T : Visual
        {
            DependencyObject child = childObject as DependencyObject;

            while (child != null && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }

            return child as T;
        }
    }
}
