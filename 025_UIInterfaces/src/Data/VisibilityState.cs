namespace UI.Interfaces.Data;

public enum VisibilityState
{
    /// <summary>
    /// AncestorHidden differs from Hidden because the node itself is not hidden; a hidden ancestor
    /// hides it.
    /// </summary>
    Visible, AncestorHidden, Hidden, AutoHidden, NotApplicable,
    Deleted = 8,
    Disabled,
    FilterHidden = 11,
    HiddenForChildOverride = 15,
    HiddenWithParent,
    InheritsHide,
    MonogrammeOnly = 19,
    Normal,
    NoUserCheck,
    OnTop = 23,
    PartiallyVisible = 25,
    Remove,
    SelectionHighlight,
    ShowFixedSelect,
    Readonly = 31,
    MixedOrGhost,
    Metadata = 34,
    Historical,
    HiddenExclusive,
    HardHidden,
    SoftHidden,
    NeedsValidFrame = 43,
    ExplicitHidden = Hidden,
    ExplicitlyHidden = Hidden,
    ImplicitHidden = AncestorHidden,
    Partial = PartiallyShown,
    NoShow = CannotShow,
    ReadingsOnly = 47,
    BinaryReadingsOnly,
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
    VisibleDisabled = NotApplicable,
    // Rows that start visible: holders of drawn children, as SetVisibilityCommand grays a child shown under a
    // holder that is not Visible (folders and group nodes, comparisons, cross-section cuts, whose Draw Curves
    // starts on); generic toys, as the other untranslated input buckets and targets; watch windows, as
    // criteria windows; and the input bucket shown before clouds are moved into it (MoveCommand).
    PartiallyShown = Visible,
    ShowsTreeAndSummary = Visible,
    CleanSlate = Visible,
    AlwaysAvailable = Visible,
    InACubby = Visible,
    Expanded = Visible,
    // Rows whose eye does not apply: scan passes (drawn while selected, whatever their state), instruments
    // without their plugin, reports with their sections and items, spreadsheets and screenshots (no graphics).
    ALL = NotApplicable,
    CannotShow = NotApplicable,
    VisibleInTree = NotApplicable,
    Private = NotApplicable,
    Public = NotApplicable,
    GraphicsSelected = NotApplicable,
    GraphicsFocus = NotApplicable,
    // Helper geometry a command hides as it makes it (as CreateEdgePointConstructionCommand hides its CAD point).
    Minimized = Hidden,
    Unhideable = Hidden,
    // The instrument camera's own hide, which it alone restores; the user's hide stays Hidden.
    HiddenByCamera = AutoHidden,
    // The eye's converters name the five first-commit states Visible, AncestorHidden, HiddenExplicit, HiddenUnfit
    // and VisibleDisabled: a hide the program made shows the hidden icon.
    HiddenUnfit = AutoHidden
}
