/*
 * Shows a spreadsheet window, exported for composition, after restyling Telerik's Windows 11
 * palette from the application's theme resources. The constructor runs in a fixed order: the
 * palette comes first, then a size taken from the main window, then a loading indicator tied to
 * the main window, and only then InitializeComponent. When the view unloads, the handler disposes
 * that indicator and clears the attached behaviors of three named controls. A static logger traces
 * construction and teardown.
 */
using Microsoft.Xaml.Behaviors;
using GARSALIA.Logging;
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet;
using UI.Localization;
using UI.WpfCore.WindowSupport;

namespace UI.WpfCore.Spreadsheet.Views;

[Export]
public partial class SpreadsheetView : GarsaliaWindow
{
    /// <summary>
    /// Created once in the constructor and released only in Spreadsheet_Unloaded; readonly, so the
    /// view never swaps it for another instance.
    /// </summary>
    private readonly ResponsiveLoadingIndicator _loadingIndicator;

    /// <summary>
    /// Writes into Windows11Palette.Palette, which is static, so these values reach every Telerik
    /// control using that palette in the process, not only this window. Each TryFindResource key
    /// must resolve to a Color in application resources: a missing key returns null, and unboxing
    /// null to Color throws.
    /// </summary>
    private void SetCorrectTelerikResourcesInMergedDictionaries()
    {
        // Create a custom palette from the application's theme resources.
        Telerik.Windows.Controls.Windows11Palette.Palette.PrimaryForegroundColor = (Color)Application.Current.TryFindResource("PrimaryForeground");
        // Secondary foreground reuses the primary key, so both text levels share one color.
        Telerik.Windows.Controls.Windows11Palette.Palette.SecondaryForegroundColor = (Color)Application.Current.TryFindResource("PrimaryForeground");
        Telerik.Windows.Controls.Windows11Palette.Palette.TertiaryForegroundColor = (Color)Application.Current.TryFindResource("ControlForegroundSubduedColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.DisabledForegroundColor = (Color)Application.Current.TryFindResource("ControlForegroundDisabledColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.AccentControlForegroundColor = (Color)Application.Current.TryFindResource("FontEmbossColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.PrimaryBackgroundColor = (Color)Application.Current.TryFindResource("ControlBackgroundLightColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.PrimarySolidBackgroundColor = (Color)Application.Current.TryFindResource("UiMidColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.AlternativeColor = (Color)Application.Current.TryFindResource("UiMidColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.SecondaryBackgroundColor = (Color)Application.Current.TryFindResource("UiDarkColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.TertiaryBackgroundColor = (Color)Application.Current.TryFindResource("MenuBackgroundColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.TertiarySmokeBackgroundColor = (Color)Application.Current.TryFindResource("UiShadowColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.OverlayColor = (Color)Application.Current.TryFindResource("UiMidColor");
        // Primary border and, below, the button border gradient stops are set to transparent
        // rather than looked up, so those borders draw nothing.
        Telerik.Windows.Controls.Windows11Palette.Palette.PrimaryBorderColor = Colors.Transparent;
        Telerik.Windows.Controls.Windows11Palette.Palette.PrimarySolidBorderColor = (Color)Application.Current.TryFindResource("ControlBorderColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.SecondaryBorderColor = (Color)Application.Current.TryFindResource("UiAccentHighlightColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.TertiaryBorderColor = (Color)Application.Current.TryFindResource("ControlBorderColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.IconColor = (Color)Application.Current.TryFindResource("PrimaryForeground");
        Telerik.Windows.Controls.Windows11Palette.Palette.IconSecondaryColor = (Color)Application.Current.TryFindResource("ControlForegroundSubduedColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.ButtonBorderGradientStop1Color = Colors.Transparent;
        Telerik.Windows.Controls.Windows11Palette.Palette.ButtonBorderGradientStop2Color = Colors.Transparent;
        Telerik.Windows.Controls.Windows11Palette.Palette.InputBorderGradientStop1Color = (Color)Application.Current.TryFindResource("MenuBackgroundHighlightColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.InputBorderGradientStop2Color = (Color)Application.Current.TryFindResource("ControlHighlightColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.FocusColor = (Color)Application.Current.TryFindResource("FocusColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.FocusInnerColor = Colors.Transparent;
        Telerik.Windows.Controls.Windows11Palette.Palette.MouseOverBackgroundColor = (Color)Application.Current.TryFindResource("ControlBackgroundMouseOverBottomColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.SelectedColor = (Color)Application.Current.TryFindResource("MenuBackgroundHighlightColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.SelectedUnfocusedColor = (Color)Application.Current.TryFindResource("MenuBackgroundHighlightColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.MouseOverBorderGradientStop1Color = (Color)Application.Current.TryFindResource("ControlBorderAlternateColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.MouseOverBorderGradientStop2Color = (Color)Application.Current.TryFindResource("ControlBorderAlternateColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.AccentColor = (Color)Application.Current.TryFindResource("AccentDepth2Color");
        Telerik.Windows.Controls.Windows11Palette.Palette.AccentMouseOverColor = (Color)Application.Current.TryFindResource("AccentDepth1Color");
        Telerik.Windows.Controls.Windows11Palette.Palette.AccentPressedColor = (Color)Application.Current.TryFindResource("AccentDepth3Color");
        Telerik.Windows.Controls.Windows11Palette.Palette.SubtleColor = (Color)Application.Current.TryFindResource("MenuBackgroundHighlightColor");
        Telerik.Windows.Controls.Windows11Palette.Palette.SubtleSecondaryColor = (Color)Application.Current.TryFindResource("MenuBackgroundHighlightColor");
        // Opacities of 1.0 keep disabled and read-only controls unfaded, leaving their look to the
        // disabled and read-only colors set in this method.
        Telerik.Windows.Controls.Windows11Palette.Palette.DisabledOpacity = 1.0;
        Telerik.Windows.Controls.Windows11Palette.Palette.ReadOnlyOpacity = 1.0;
        // Controls get square corners, while overlays keep a radius of 3 device-independent units.
        Telerik.Windows.Controls.Windows11Palette.Palette.CornerRadius = new CornerRadius(0.0);
        Telerik.Windows.Controls.Windows11Palette.Palette.OverlayCornerRadius = new CornerRadius(3.0);
        // From here on the colors are fixed ARGB literals parsed by ColorConverter instead of
        // theme lookups, so they stay the same whatever theme the application resources define.
        Telerik.Windows.Controls.Windows11Palette.Palette.AccentControlBorderGradientStop1Color = (Color)ColorConverter.ConvertFromString("#14FFFFFF");
        Telerik.Windows.Controls.Windows11Palette.Palette.AccentControlBorderGradientStop2Color = (Color)ColorConverter.ConvertFromString("#66000000");
        Telerik.Windows.Controls.Windows11Palette.Palette.PressedBackgroundColor = (Color)ColorConverter.ConvertFromString("#4DF9F9F9");
        Telerik.Windows.Controls.Windows11Palette.Palette.SelectedMouseOverColor = (Color)ColorConverter.ConvertFromString("#06000000");
        Telerik.Windows.Controls.Windows11Palette.Palette.StrokeColor = (Color)ColorConverter.ConvertFromString("#FFC4C4C4");
        Telerik.Windows.Controls.Windows11Palette.Palette.ReadOnlyBackgroundColor = (Color)ColorConverter.ConvertFromString("#E6F6F6F6");
        Telerik.Windows.Controls.Windows11Palette.Palette.ReadOnlyBorderColor = (Color)ColorConverter.ConvertFromString("#FFEBEBEB");
        Telerik.Windows.Controls.Windows11Palette.Palette.DisabledBackgroundColor = (Color)ColorConverter.ConvertFromString("#4DF9F9F9");
        Telerik.Windows.Controls.Windows11Palette.Palette.DisabledBorderColor = (Color)ColorConverter.ConvertFromString("#0F000000");
        Telerik.Windows.Controls.Windows11Palette.Palette.ValidationColor = (Color)ColorConverter.ConvertFromString("#FFC42B1C");
        Telerik.Windows.Controls.Windows11Palette.Palette.AccentSelectedColor = (Color)ColorConverter.ConvertFromString("#FF0078D4");
    }

    /// <summary>
    /// The palette is set before InitializeComponent, so it is already in place when the XAML
    /// elements are created.
    /// </summary>
    public SpreadsheetView() : base(null)
    {
        SetCorrectTelerikResourcesInMergedDictionaries();
        // The lifted multiply yields null when there is no main window, and ?? then supplies the
        // fallback. A main window 1000 high gives 900 and none gives 850; width works the same
        // way, so 1400 gives 1260 and no main window gives 1250.
        Height = Application.Current.MainWindow?.Height * 0.9 ?? 850;
        Width = Application.Current.MainWindow?.Width * 0.9 ?? 1250;

        // Built after sizing and before InitializeComponent, with the main window and the
        // localized loading text; if MainWindow is null, the indicator receives null as its
        // window.
        _loadingIndicator = new ResponsiveLoadingIndicator(
            Application.Current.MainWindow, XamlStrings.Loading_spreadsheet_components___);
        InitializeComponent();
        logger.Trace("SpreadsheetView constructor called");
    }

    /// <summary>
    /// Static initialization finishes before any instance is constructed, so the constructor can
    /// log through this field even though it is declared below it.
    /// </summary>
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SpreadsheetView.xaml");

    /// <summary>
    /// Tears down per-view resources. It disposes the loading indicator first, then empties the
    /// behavior collections of the spreadsheet, DynamicDataFields and FieldsInUseListBox, logging
    /// after each step.
    /// </summary>
    private void Spreadsheet_Unloaded(object sender, RoutedEventArgs e)
    {
        logger.Trace("Spreadsheet_Unloaded event fired");
        _loadingIndicator?.Dispose();

        // Clearing a Microsoft.Xaml.Behaviors collection detaches each behavior from its control,
        // running the behavior's detach step so it no longer acts on that element.
        Interaction.GetBehaviors(radSpreadsheet).Clear();
        logger.Trace("Cleared behaviors from radSpreadsheet");
        Interaction.GetBehaviors(this.DynamicDataFields).Clear();
        logger.Trace("Cleared behaviors from DynamicDataFields");
        Interaction.GetBehaviors(this.FieldsInUseListBox).Clear();
        logger.Trace("Cleared behaviors from FieldsInUseListBox");
    }
}
