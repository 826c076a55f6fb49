/*
 * Builds the default translator set for a graphics pane and sets its display overrides by the
 * pane's role. The role checks come before the drawing check, so a ReportsFlat or Lightbox pane
 * keeps its role settings even while in drawing, and any other pane outside drawing gets no
 * overrides.
 */
using UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;
using UI.Graphics3D.GraphicsTranslators.GraphicsTranslatorSets.DefaultTranslatorSet;
using UI.Interfaces.Graphics;
using UI.Interfaces.UI;

namespace UI.Graphics3D.GraphicsTranslatorSets
{
    public static class GraphicsTranslatorSetFactory
    {
        public static DefaultTranslatorSet GetTranslatorSet(IGraphicsPaneViewModel paneViewModel)
        {
            var sceneForTranslating = new DefaultTranslatorSet(paneViewModel, typeof(DefaultTranslatorAttribute));
            if (paneViewModel.GraphicViewRole == GraphicViewRole.ReportsFlat) //should be no slicing at all in this view
            {
                sceneForTranslating.ForceEverythingVisible = true;
                // Report views stay hit-testable, unlike the Lightbox branch below, while
                // selection, highlight and deemphasis are all forced off.
                sceneForTranslating.HitTestableOverride = true;
                sceneForTranslating.SelectedOverride = false;
                sceneForTranslating.HighlightedOverride = false;
                sceneForTranslating.IsDeemphasizedOverride = false;
            }
            else if (paneViewModel.GraphicViewRole == GraphicViewRole.Lightbox)
            {
                sceneForTranslating.ForceEverythingVisible = true;
                sceneForTranslating.HitTestableOverride = false;
                sceneForTranslating.SelectedOverride = false;
                sceneForTranslating.HighlightedOverride = false;
                sceneForTranslating.IsDeemphasizedOverride = false;
            }
            else if (paneViewModel.InDrawing)
            {
                // Drawing mode leaves HitTestableOverride at null, so hit-testing is not
                // overridden here.
                sceneForTranslating.ForceEverythingVisible = true;
                sceneForTranslating.SelectedOverride = false;
                sceneForTranslating.HighlightedOverride = false;
                sceneForTranslating.IsDeemphasizedOverride = false;
            }

            return sceneForTranslating;
        }
    }
}
