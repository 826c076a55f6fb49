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
    DrillKey,
    Report = Drawing,
    NoPrint = TitlePage,
    Annotation = Figure,
    TITLE_PAGE = TitlePage,
    Titlepage = TitlePage,
    PAGE_LAYOUT = PageLayout,
    // The names the drawing and report commands make drawings under, for the values above.
    Standard = Drawing,
    ThreeD = Drawing,
    Normal = Drawing,
    Layout = Drawing,
    Preflight = Drawing,
    TitlePageTemplate = TitlePage,
    ReportCover = TitlePage,
    QuickReport = TitlePage,
    PageTemplate = PageLayout,
    ReportPage = PageLayout,
    ReportSection = PageLayout,
    // The names the drawing window and document settings use: a figure, a plain drawing, a page template.
    ModularPage = Figure,
    Regular = Drawing,
    LayoutTemplate = PageLayout,
    Template = PageLayout
}
