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
    PageTemplate,
    Preflight,
    QuickReport,
    ReportCover,
    ReportPage,
    ReportSection,
    Standard,
    ThreeD,
    TitlePageTemplate,
    DrillKey,
    Report = Drawing,
    NoPrint = TitlePage,
    Annotation = Figure,
    TITLE_PAGE = TitlePage,
    Titlepage = TitlePage,
    PAGE_LAYOUT = PageLayout
}
