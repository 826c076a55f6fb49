namespace UI.Interfaces.Reports;

public enum DrawingType
{
    Drawing,
    /// <summary>
    /// Kinds of drawing that can be edited.
    /// </summary>
    TitlePage,
    PageLayout,
    Figure,
    Editable,
    Layout,
    Normal,
    PAGE_LAYOUT,
    PageTemplate,
    Preflight,
    QuickReport,
    ReportCover,
    ReportPage,
    ReportSection,
    Standard,
    ThreeD,
    TITLE_PAGE,
    Titlepage,
    TitlePageTemplate,
    DrillKey,
    Report = Drawing,
    NoPrint = TitlePage,
    Annotation = Figure
}
