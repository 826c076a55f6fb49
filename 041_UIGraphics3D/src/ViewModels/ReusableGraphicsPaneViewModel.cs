/*
 * Rebuilds a filtered graphics pane's scene in one call, from an object set, settings and drawing
 * graphics the caller supplies.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Data.Data;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.UI;
using GARSALIA.Data.Metrology.Drawings;

namespace UI.Graphics3D.ViewModels
{
    /// <summary>
    /// Replaces the MainGraphicsViewModel for lighbox_graphics.xaml
    /// This allows us to have multiple graphics control side by side
    /// with distinct toy filtering
    /// </summary>
    public class ReusableGraphicsPaneViewModel : GraphicsPaneViewModel, IReusableGraphicsPaneViewModel
    {
        public ReusableGraphicsPaneViewModel(IFacade facade, GraphicViewRole graphicViewRole, IGraphicSettings graphicSettings, DrawingGraphicalBase drawingGraphics = null) :
            base(facade, filteredPane: true, graphicViewRole, graphicSettings, drawingGraphics)
        {
        }

        public void InitializeFreshScene(IGraphicSettings settings, HashSet<IToyViewModel> validObjects, DrawingGraphicalBase drawingGraphics = null)
        {
            // Updates are paused while the filter, settings and color bars change, and resumed at
            // the end. The final wait makes the method return only after the pane's queued work
            // has caught up.
            GraphicsPane.PauseGraphicalUpdates();
            var existingFilter = GraphicsPane.GetObjectFilter();
            // Objects already in the filter but not in validObjects are removed, and validObjects
            // are then added.
            existingFilter.ExceptWith(validObjects);
            GraphicsPane.RemoveFromObjectFilter(existingFilter);
            GraphicsPane.AddToObjectFilter(validObjects);
            _drawingGraphics = drawingGraphics;
            GraphicSettings = settings;

            PushSettingsToPane();

            var colorableObjects = validObjects.OfType<IProvideValuesForColorizedOutputVm>().ToList();
            // Color bars are initialized only from objects that provide colorized output, using
            // the settings just assigned.
            ColorBarOverlay.InitializeMenuAndColorBars(colorableObjects, GraphicSettings);
            GraphicsPane.ResumeGraphicalUpdates();
            GraphicsPane.WaitForQueueToCatchUp();
        }

    }
}
