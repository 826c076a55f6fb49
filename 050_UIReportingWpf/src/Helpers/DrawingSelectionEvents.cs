/*
 * Two selection notices: the selection changed, or it was disposed.
 */
namespace UI.Reporting.Wpf.Helpers;

public enum DrawingSelectionEvents {
    SelectionChanged,
    Disposed
}
