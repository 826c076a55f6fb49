/*
 * The roles a graphic view can take. Default is 0, and CrossSectionView is an alias of
 * CrossSection.
 */
namespace UI.Interfaces.UI;

public enum GraphicViewRole
{
    Default,
    CrossSection,
    SideBySideComparison,
    FullScenePreview,
    CrosshairSelection,
    Guidepoints,
    Lightbox,
    MainGraphics,
    ReportManager,
    ReportsFlat,
    BestFitView,
    Measuring,
    CrossSectionView = CrossSection
}
