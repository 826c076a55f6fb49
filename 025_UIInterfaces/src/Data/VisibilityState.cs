namespace UI.Interfaces.Data;

public enum VisibilityState
{
    /// <summary>
    /// AncestorHidden differs from Hidden because the node itself is not hidden; a hidden ancestor
    /// hides it.
    /// </summary>
    Visible, AncestorHidden, Hidden, AutoHidden, NotApplicable
}
