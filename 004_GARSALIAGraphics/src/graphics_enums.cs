namespace GARSALIA.Graphics;

using System;

// The point marker type for a single point.
public enum PointMarkerType
{
    DiamondWithPlus,
    Plus,
    HorizontalBar,
    SolidTriangleUp,
    SolidTriangleDown,
    Splat,
    CircleLetterY,
    ArrowMarker,
    PrecisePoint,
    Sphere,
    Target
}

// The size of the markers for a single point.
public enum PointSizeUnits
{
    Pixels,
    World
}

/// <summary>What a point cloud shows for each point: the point alone, or also its direction.</summary>
public enum PointCloudDisplayMode
{
    Points,
    ColorAndDirection
}

// Lets you customize aspects of a point cloud for display/performance
public enum CloudPointMarkerType
{
    Dot,
    BigDot,
    Box,
    Plus,
    SolidWidePlus,
    Cross,
    Point
}
public enum CloudPointSizeUnits
{
    Pixels,
    World,
    Screen,
    Pixel = Pixels
}

// Whether the point cloude is moving and shouldnt update the memory on the GPU for performance
public enum CloudPerformanceMode
{
    Static,
    Dynamic,
    Performance
}

public enum SlotShape
{
    Round,
    Square
}

// Left = 1,
// Middle = 2,
// Right = 3,
// X1 = 4,
// X2 = 5
public enum MouseButtonType
{
    None,
    Left,
    Middle,
    Right,
    XButton1,
    XButton2
}

// 0 = released, 1 = pressed, updated as each button is checked
public enum MouseButtonStateType
{
    Released,
    Pressed
}

// Shift=1, Control=2, Alt=4
[Flags]
public enum ModifierKeysType
{
    None = 0,
    Shift = 1,
    Control = 2,
    Alt = 4
}

// "button up", "button down", "move", "wheel", "enter", "leave"
public enum MouseEventActionType
{
    ButtonUp,
    ButtonDown,
    Move,
    Scroll,
    Enter,
    Leave,
    Click,
    Drag
}

// Tells the consumer how the graphical cursor entered the entity
public enum MouseOverEventType
{
    /// <summary>
    /// Loiter is sent while the cursor stays over the same entity, between Enter and Leave.
    /// </summary>
    Enter,  // the graphical cursor entered the entity
    Loiter,
    Leave, // the graphical cursor exited the entity
    Exit
}

// Used for setting the specular highlights when using PointVR graphics.
public enum SpecularType
{
    Default,
    None,
    Low,
    Normal,
    WithColorMapLookup
}

public enum TextSizeUnits
{
    Points,
    Pixels,
    World,
    ModelUnits,
    Screen,
    WorldUnits
}

public enum TextAlignmentType
{
    TopLeft,
    CenterLeft,
    BottomLeft,
    TopCenter,
    Center,
    BottomCenter,
    TopRight,
    CenterRight,
    BottomRight,
    Left
}
