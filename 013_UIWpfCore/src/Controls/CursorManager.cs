using GARSALIA.Logging;
using System.ComponentModel;
using System;
using System.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Managers;
using UI.Settings;
using Prism.Events;
using UI.Injection;

namespace UI.WpfCore.Controls;

/// <summary>
/// Strings are filled from ToCursor's numbers using the current culture's formatting.
/// </summary>
public class CursorScalingInformation
{
    /// <summary>
    /// Is the Debugger Enabled for the Cursor Diagnostics
    /// </summary>
    public bool DebugOn { get; set; }
    /// <summary>
    /// The requested height from the Control
    /// </summary>
    public string DesiredHeight { get; set; }
    /// <summary>
    /// The requested Width from the Control
    /// </summary>
    public string DesiredWidth { get; set; }
    /// <summary>
    /// The Dpi used in the calculation
    /// </summary>
    public string Dpi { get; set; }
    /// <summary>
    /// The computed height of the final cursor based on the DPI
    /// </summary>
    public string ComputedHeight { get; set; }
    /// <summary>
    /// The computed width of the final cursor based on the DPI
    /// </summary>
    public string ComputedWidth { get; set; }
    /// <summary>
    /// The final image based height of the cursor
    /// </summary>
    public string ImagePixelHeight { get; set; }
    /// <summary>
    /// The final image width of the cursor
    /// </summary>
    public string ImagePixelWidth { get; set; }
    /// <summary>
    /// The Final image based height of the cursor independant of DPI
    /// </summary>
    public string ImageIndependantHeight { get; set; }
    /// <summary>
    /// The Final image width of the cursor independant of the DPI
    /// </summary>
    public string ImageIndependantWidth { get; set; }
    /// <summary>
    /// Generate a '/r/n' delimited string which shows the various sizing information
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return
            $"Cursor Element - Desired Size (H/W): {DesiredHeight}/{DesiredWidth}{Environment.NewLine} -- " +
            $"Computed Target Size (H/W/Dpi):{ComputedHeight}/{ComputedWidth} (DPI - {Dpi}){Environment.NewLine} -- " +
            $"Constructed Image Size (Pixel H/W, Inp H/W):{ImagePixelHeight}/{ImagePixelWidth}, {ImageIndependantHeight}/{ImageIndependantWidth}";
    }
}

[Export]
[Export(typeof(ICursorManager))]
[Shared]
public class CursorManager : GarsaliaLightVmBase, ICursorManager
{
    /// <summary>
    /// Both the logger and CDH are shared across all CursorManager instances.
    /// </summary>
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CursorManager");
    /// <summary>
    /// Shared static diagnostics; ToCursor overwrites it on every build only while DebugOn is set.
    /// </summary>
    public static CursorScalingInformation CDH = new CursorScalingInformation();

    #region Cursor Definitions

    private Cursor _arrowCursor;
    private Cursor ArrowCursor => _arrowCursor ?? (_arrowCursor = GetCursor("Resources/Selection.cur"));

    private Cursor _arrowAddCursor;
    private Cursor ArrowAddCursor => _arrowAddCursor ?? (_arrowAddCursor = GetCursor("Resources/SelectionPlus.cur"));

    private Cursor _arrowRemoveCursor;
    private Cursor ArrowRemoveCursor => _arrowRemoveCursor ?? (_arrowRemoveCursor = GetCursor("Resources/SelectionMinus.cur"));

    private Cursor _arrowToggleCursor;
    private Cursor ArrowToggleCursor => _arrowToggleCursor ?? (_arrowToggleCursor = GetCursor("Resources/SelectionPlusMinus.cur"));

    private Cursor _arrowCantCursor;
    private Cursor ArrowCantCursor => _arrowCantCursor ?? (_arrowCantCursor = GetCursor("Resources/SelectionCant.cur"));

    private Cursor _arrowLinkCursor;
    private Cursor ArrowLinkCursor => _arrowLinkCursor ?? (_arrowLinkCursor = GetCursor("Resources/SelectionChain.cur"));

    private Cursor _pickerCursor;
    private Cursor PickerCursor => _pickerCursor ?? (_pickerCursor = GetCursor("Resources/Picker.cur"));

    private Cursor _pickerAddCursor;
    private Cursor PickerAddCursor => _pickerAddCursor ?? (_pickerAddCursor = GetCursor("Resources/PickerPlus.cur"));

    private Cursor _pickerRemoveCursor;
    private Cursor PickerRemoveCursor => _pickerRemoveCursor ?? (_pickerRemoveCursor = GetCursor("Resources/PickerMinus.cur"));

    private Cursor _pickerToggleCursor;
    private Cursor PickerToggleCursor => _pickerToggleCursor ?? (_pickerToggleCursor = GetCursor("Resources/PickerPlusMinus.cur"));

    private Cursor _precisionCursor;
    private Cursor PrecisionCursor => _precisionCursor ?? (_precisionCursor = GetCursor("Resources/Precision.cur"));

    private Cursor _precisionAddCursor;
    private Cursor PrecisionAddCursor => _precisionAddCursor ?? (_precisionAddCursor = GetCursor("Resources/PrecisionPlus.cur"));

    private Cursor _precisionRemoveCursor;
    private Cursor PrecisionRemoveCursor => _precisionRemoveCursor ?? (_precisionRemoveCursor = GetCursor("Resources/PrecisionMinus.cur"));

    private Cursor _precisionToggleCursor;
    private Cursor PrecisionToggleCursor => _precisionToggleCursor ?? (_precisionToggleCursor = GetCursor("Resources/PrecisionToggle.cur"));

    private Cursor _handOpenCursor;
    private Cursor HandOpenCursor => _handOpenCursor ?? (_handOpenCursor = GetCursor("Resources/HandOpen.cur"));

    private Cursor _handClosedCursor;
    private Cursor HandClosedCursor => _handClosedCursor ?? (_handClosedCursor = GetCursor("Resources/HandClosed.cur"));

    private Cursor _dollyCursor;
    private Cursor DollyCursor => _dollyCursor ?? (_dollyCursor = GetCursor("Resources/Dolly.cur"));

    private Cursor _zoomCursor;
    private Cursor ZoomCursor => _zoomCursor ?? (_zoomCursor = GetCursor("Resources/ZoomWindow.cur"));

    private Cursor _rollCursor;
    private Cursor RollCursor => _rollCursor ?? (_rollCursor = GetCursor("Resources/Roll.cur"));

    private Cursor _orbitCursor;
    private Cursor OrbitCursor => _orbitCursor ?? (_orbitCursor = GetCursor("Resources/Orbit.cur"));

    private Cursor _polygonalLassoCursor;
    private Cursor PolygonalLassoCursor => _polygonalLassoCursor ?? (_polygonalLassoCursor = GetCursor("Resources/PolygonalLasso.cur"));

    private Cursor _polygonalLassoAddCursor;
    private Cursor PolygonalLassoAddCursor => _polygonalLassoAddCursor ?? (_polygonalLassoAddCursor = GetCursor("Resources/PolygonalLassoPlus.cur"));

    private Cursor _polygonalLassoRemoveCursor;
    private Cursor PolygonalLassoRemoveCursor => _polygonalLassoRemoveCursor ?? (_polygonalLassoRemoveCursor = GetCursor("Resources/PolygonalLassoMinus.cur"));

    private Cursor _polygonalLassoToggleCursor;
    private Cursor PolygonalLassoToggleCursor => _polygonalLassoToggleCursor ?? (_polygonalLassoToggleCursor = GetCursor("Resources/PolygonalLassoToggle.cur"));

    private Cursor _polygonalLassoCloseCursor;
    private Cursor PolygonalLassoCloseCursor => _polygonalLassoCloseCursor ?? (_polygonalLassoCloseCursor = GetCursor("Resources/PolygonalLassoClose.cur"));

    private Cursor _noCursor;
    private Cursor NoCursor => _noCursor ?? (_noCursor = GetCursor("Resources/No.cur"));

    #endregion

    private Cursor _overrideCursor;
    private readonly IDisposable _colorChangeToken;
    private string _currentCursorTemplate;
    private string _currentPromptContent;
    private Point? _currentHotSpot;

    public CursorManager()
    {
        // Update the ContentPresenter in _overrideCursor
        _colorChangeToken = Aggregator.GetEvent<ColorThemeChangeComplete>().Subscribe(async newColor =>
        {
            // Only an active override needs rebuilding; standard cursors are file based and do not
            // follow the theme.
            if (_overrideCursor == null)
                return;
            // forceUpdate is needed because template and content are unchanged, so the equality
            // check would otherwise skip the rebuild.
            OverrideCursorForPrompting(_currentCursorTemplate, _currentPromptContent, true);
        }, ThreadOption.BackgroundThread, true);
    }

    public object GetCursor(SaCursors newCursor)
    {
        // An active override takes priority over every requested cursor, including Move.
        if (_overrideCursor != null)
            return _overrideCursor;

        return newCursor switch
        {
            SaCursors.Arrow => ArrowCursor,
            SaCursors.ArrowAdd => ArrowAddCursor,
            SaCursors.ArrowRemove => ArrowRemoveCursor,
            SaCursors.ArrowToggle => ArrowToggleCursor,
            SaCursors.ArrowCant => ArrowCantCursor,
            SaCursors.ArrowLink => ArrowLinkCursor,
            SaCursors.Picker => PickerCursor,
            SaCursors.PickerAdd => PickerAddCursor,
            SaCursors.PickerRemove => PickerRemoveCursor,
            SaCursors.PickerToggle => PickerToggleCursor,
            SaCursors.Precision => PrecisionCursor,
            SaCursors.PrecisionAdd => PrecisionAddCursor,
            SaCursors.PrecisionRemove => PrecisionRemoveCursor,
            SaCursors.PrecisionToggle => PrecisionToggleCursor,
            SaCursors.PolygonalLasso => PolygonalLassoCursor,
            SaCursors.PolygonalLassoAdd => PolygonalLassoAddCursor,
            SaCursors.PolygonalLassoRemove => PolygonalLassoRemoveCursor,
            SaCursors.PolygonalLassoToggle => PolygonalLassoToggleCursor,
            SaCursors.PolygonalLassoClose => PolygonalLassoCloseCursor,
            SaCursors.HandOpen => HandOpenCursor,
            SaCursors.HandClosed => HandClosedCursor,
            SaCursors.Zoom => ZoomCursor,
            SaCursors.Roll => RollCursor,
            SaCursors.Dolly => DollyCursor,
            SaCursors.Orbit => OrbitCursor,
            SaCursors.ArrowSelectDisabled => NoCursor,
            SaCursors.OverrideCursorBackup => NoCursor,// Re-Using this to support backwards API compatibility
            SaCursors.Move => System.Windows.Input.Cursors.SizeAll,
            _ => throw new InvalidEnumArgumentException(),
        };
    }

    public void OverrideCursorForPrompting(string dataTemplate, string promptContent, bool forceUpdate = false)
    {
        // If no change don't perform this action as it is *really* heavy
        if (_currentCursorTemplate == dataTemplate && promptContent == _currentPromptContent && !forceUpdate)
            return;

        // If not assigned to the app dispatcher this guy can be slow!
        Injector.GetInstance<IDispatcher>().Invoke(() =>
        {
            // State is stored on the dispatcher so the theme handler and SwapOverrideCursor read
            // values matching the built cursor.
            _currentCursorTemplate = dataTemplate;
            _currentPromptContent = promptContent;
            // FindResource throws if the key is missing; a non-DataTemplate resource leaves
            // ContentTemplate null.
            ContentPresenter converter = new ContentPresenter()
            {
                ContentTemplate = Application.Current.FindResource(dataTemplate) as DataTemplate,
                Content = promptContent,
            };

            // _currentHotSpot is never set here, so overrides built by this class always use
            // hotspot (0,0).
            _overrideCursor = ToCursor(converter, _currentHotSpot);
        });

        // Use new custom event for cursor changes
        Aggregator.GetEvent<OverridePromptChanged>().Publish(null);
    }

    /// <summary>
    /// Clear _overrideCursor if the applet is either back in idle mode, or isn't looking for the cursor at all.
    /// </summary>
    public void ClearCursorOverride()
    {
        // Clearing the template and content makes the next OverrideCursorForPrompting rebuild even
        // for the same values.
        _overrideCursor = null;
        _currentCursorTemplate = null;
        _currentPromptContent = null;
        _currentHotSpot = null;

        // Use new custom event for cursor changes
        Aggregator.GetEvent<OverridePromptChanged>().Publish(null);
    }

    public void SwapOverrideCursor(string dataTemplate)
    {
        // Due to showing up in different layouts, swap out the template without adjusting the values
        // as we need to use the same hot spot as previous
        if (_overrideCursor != null)
        {
            ContentPresenter converter = new ContentPresenter()
            {
                ContentTemplate = Application.Current.FindResource(dataTemplate) as DataTemplate,
                Content = _currentPromptContent,
            };

            _overrideCursor = ToCursor(converter, _currentHotSpot);
        }
    }

    /// <summary>
    /// Each file is loaded once per instance through the lazy properties above; a missing resource
    /// throws on first use.
    /// </summary>
    private static Cursor GetCursor(string source)
        => new Cursor(Application.GetResourceStream(new Uri(source, UriKind.Relative)).Stream, true);

    /// <summary>
    /// Converts a control to a System.Windows.Cursor based on its visual appearance including the mouse cursor. 
    /// This affects the Look of the Cursor instead of providing the standard arrow
    /// </summary>
    /// <param name="control">Control to convert based on visual</param>
    /// <param name="hotSpot">The Hot Point of the overriden cursor (In device independant pixels)</param>
    /// <returns></returns>
    private static Cursor ToCursor(UIElement control, Point? hotSpot = null)
    {

        // Using the previous hot spot if there is one otherwise setting new values on the property
        hotSpot = hotSpot ?? new Point(0, 0);

        // Images were being *Way* too small after MS Operating System save
        using (var memoryStream = new MemoryStream())
        {
            control.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var rect = new Rect(0, 0, control.DesiredSize.Width, control.DesiredSize.Height);

            // ApplicationRuntimeState is really our windows scaling knowledge of the Application.
            var dpi = ApplicationRuntimeState.Instance.DisplayScaleFactor;
            // pixelDpi is the render DPI; at a display scale of 1.5 it is 144, so each device
            // independent unit becomes 1.5 pixels.
            var pixelDpi = 96 * dpi;

            // Honor the Users Windows Dpi setting, but also use the desired size as we are re-sizing
            // all our components to be larger by default
            var sizeWidth = control.DesiredSize.Width * dpi;
            // Sizes are truncated to int by the bitmap below, so a desired size of 21.7 at scale
            // 1.5 (32.55) renders 32 pixels wide.
            var sizeHeight = control.DesiredSize.Height * dpi;
            hotSpot = new Point(hotSpot.Value.X * dpi, hotSpot.Value.Y * dpi);

            // A zero width or height (an empty template or unresolved resource) makes this
            // constructor throw.
            var renderTarget = new RenderTargetBitmap((int)sizeWidth, (int)sizeHeight, pixelDpi, pixelDpi, PixelFormats.Pbgra32);
            // Measure must run before DesiredSize is read and Arrange before Render, or the
            // presenter renders with no layout.
            control.Arrange(rect);
            renderTarget.Render(control);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(renderTarget));
            encoder.Save(memoryStream);

            // Debug Message including the Sizes, and the DPI
            if (CDH.DebugOn)
            {
                CDH.DesiredHeight = control.DesiredSize.Height.ToString();
                CDH.DesiredWidth = control.DesiredSize.Width.ToString();
                CDH.Dpi = pixelDpi.ToString();
                CDH.ComputedHeight = sizeHeight.ToString();
                CDH.ComputedWidth = sizeWidth.ToString();
                CDH.ImagePixelHeight = renderTarget.PixelHeight.ToString();
                CDH.ImagePixelWidth = renderTarget.PixelWidth.ToString();
                CDH.ImageIndependantHeight = renderTarget.Height.ToString();
                CDH.ImageIndependantWidth = renderTarget.Width.ToString();
                logger.Debug(CDH.ToString());
            }

            // create a memory stream to hold the cursor data in .cur file format
            using (var cursorStream = new MemoryStream())
            {
                var writer = new BinaryWriter(cursorStream);

                // ICONDIR (icon directory) structure
                writer.Write((Int16)0);           // Reserved; must be 0
                writer.Write((Int16)2);           // Image type; 2 = cursor
                writer.Write((Int16)1);           // One image in this file

                // One cursor entry
                writer.Write((byte)sizeWidth);           // Cursor width in pixels
                writer.Write((byte)sizeHeight);           // Cursor height in pixels
                writer.Write((byte)0);            // Allow maximum color depth (256+)
                writer.Write((byte)0);            // Reserved; must be 0
                // The hotspot is written as a 16-bit value using only its low byte, so hotspots
                // above 255 pixels wrap.
                writer.Write((byte)hotSpot.Value.X);            // Cursor hotspot x-coordinate - Use specified value
                writer.Write((byte)0);
                writer.Write((byte)hotSpot.Value.Y);            // Cursor hotspot y-coordinate - Use specified value
                writer.Write((byte)0);
                // The PNG bytes are embedded whole as the single image, so the size is the full
                // encoded stream length.
                writer.Write((Int32)memoryStream.Length);        // Cursor data size, in data bytes
                // 22 is the 6-byte directory header plus one 16-byte entry; adding entries would
                // shift this offset.
                writer.Write(6 + 16);    // Cursor data begins at byte 22 (6 header size + 16 icon dir size)

                // write the memory data to the cursor
                memoryStream.Seek(0, SeekOrigin.Begin);
                // The stream was just written to, so its position must be rewound first or nothing
                // would be copied.
                memoryStream.CopyTo(cursorStream);

                // create a returnable cursor 
                cursorStream.Seek(0, SeekOrigin.Begin);
                // The Cursor reads the stream while it is built, so disposing cursorStream
                // afterwards is fine.
                return new Cursor(cursorStream);
            }
        }
    }
}
