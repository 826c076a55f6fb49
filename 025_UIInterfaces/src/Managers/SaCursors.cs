/*
 * Names the cursors a cursor manager can return, with aliases that reuse the main values.
 */
namespace UI.Interfaces.Managers;

public enum SaCursors
{
    Arrow,
    ArrowAdd,
    ArrowSubtract,
    ArrowToggle,
    ArrowCant,
    ArrowLink,

    Picker,
    PickerAdd,
    PickerRemove,
    PickerToggle,
    
    Precision,
    PrecisionAdd,
    PrecisionRemove,
    PrecisionToggle,

    PolygonalLasso,
    PolygonalLassoAdd,
    PolygonalLassoRemove,
    PolygonalLassoToggle,
    PolygonalLassoClosed,

    HandOpen,
    HandClosed,

    ZoomWindow,
    Roll,
    Dolly,

    Orbit,

    No,
    Invalid,

    SizeAll,
    OverrideCursorBackup,

    /// <summary>
    /// The aliases share values: for example, Move, MoveItem, WinDrag and Span all equal SizeAll
    /// (27). ToString on such a value may print any of those names, and a switch cannot list two of
    /// them as cases.
    /// </summary>
    ArrowRemove = ArrowSubtract,
    PolygonalLassoClose = PolygonalLassoClosed,
    Zoom = ZoomWindow,
    ArrowSelectDisabled = No,
    Move = SizeAll,
    MoveItem = SizeAll,
    WinDrag = SizeAll,
    Normal = Arrow,
    Default = Arrow,
    DefaultCursor = Arrow,
    Selecting = Picker,
    CrossHair = Precision,
    LayoutEditor = Precision,
    CrossHairMinus = PrecisionRemove,
    FreeOrbit = Orbit,
    Grabber = HandOpen,
    Pusher = HandClosed,
    Pan = HandClosed,
    Span = SizeAll,
    PointingHand = ArrowLink,
}
