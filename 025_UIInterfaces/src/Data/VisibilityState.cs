namespace UI.Interfaces.Data;

public enum VisibilityState
{
    /// <summary>
    /// AncestorHidden differs from Hidden because the node itself is not hidden; a hidden ancestor
    /// hides it.
    /// </summary>
    Visible, AncestorHidden, Hidden, AutoHidden, NotApplicable,
    ALL,
    CannotShow = 7,
    Deleted,
    Disabled,
    Expanded,
    FilterHidden,
    GraphicsFocus,
    GraphicsSelected,
    HiddenByCamera,
    HiddenForChildOverride,
    HiddenWithParent,
    InheritsHide,
    Minimized,
    MonogrammeOnly,
    Normal,
    NoUserCheck,
    OnTop = 23,
    PartiallyShown,
    PartiallyVisible,
    Remove,
    SelectionHighlight,
    ShowFixedSelect,
    Unhideable,
    Readonly = 31,
    MixedOrGhost,
    Metadata = 34,
    Historical,
    HiddenExclusive,
    HardHidden,
    SoftHidden,
    VisibleInTree,
    AlwaysAvailable,
    ShowsTreeAndSummary,
    CleanSlate,
    NeedsValidFrame,
    Private,
    Public,
    InACubby,
    ExplicitHidden = Hidden,
    ExplicitlyHidden = Hidden,
    ImplicitHidden = AncestorHidden,
    Partial = PartiallyShown,
    NoShow = CannotShow,
    ReadingsOnly = InACubby + 1,
    BinaryReadingsOnly,
    HiddenUnfit,
    Unknown = 51,
    VisibleAsIndependent = 53,
    HiddenExplicit = Hidden,
    On = Visible,
    // The script's hide (IN_SetVisibility) and the toy view models' shown state, for the values above.
    Hide = Hidden,
    Shown = Visible,
    // Show only shows what it picks, and Frame in View frames the toys shown.
    AlphaVisibleSelected = Visible,
    // The tree's eye: a press hides the row itself (Invisible) and reads that state back to show it again
    // (VisibleAsInvisible); hiding a toy marks its children as hidden by an ancestor (SetVisibilityCommand);
    // Off is the hide handed to SetVisibilityCommand (On is its show); rows without graphics show no eye.
    Invisible = Hidden,
    VisibleAsInvisible = Hidden,
    VisibilityOverridden = AncestorHidden,
    Off = Hidden,
    VisibleDisabled = NotApplicable
}
