namespace UI.Interfaces.Reports;

public enum DrawingType
{
    Drawing,
    /// <summary>
    /// Kinds of drawing that can be edited.
    /// </summary>
    TitlePage,
    PageLayout,
    Figure
}
