namespace UI.Interfaces.Data;

public enum VisibilityState
{
    /// <summary>
    /// AncestorHidden differs from Hidden because the node itself is not hidden; a hidden ancestor
    /// hides it.
    /// </summary>
    Visible, AncestorHidden, Hidden, AutoHidden, NotApplicable,
    ALL,
    AlphaVisibleSelected,
    CannotShow,
    Deleted,
    Disabled,
    Expanded,
    FilterHidden,
    GraphicsFocus,
    GraphicsSelected,
    HiddenByCamera,
    HiddenForChildOverride,
    HiddenWithParent,
    Hide,
    InheritsHide,
    Minimized,
    MonogrammeOnly,
    Normal,
    NoUserCheck,
    Off,
    OnTop,
    PartiallyShown,
    PartiallyVisible,
    Remove,
    SelectionHighlight,
    ShowFixedSelect,
    Shown,
    Unhideable,
    VisibilityOverridden
}
