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

    /// <summary>
    /// Cursors fall into families of a base cursor and its add, remove and toggle forms.
    /// </summary>
    SizeAll,
}
