/*
 * Pairs points picked in a reference pane and an actual pane for one alignment. Initialize
 * supplies both sets of toys and the alignment. Each side can add a picked point or remove its
 * last one, and each side returns its own hover marker for the current selection.
 */
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;

namespace UI.Interfaces.PopupViews;

public interface ICloudToCADGuidepointViewModel : IGarsaliaViewModel
{
    Alignment Alignment { get; set; }
    
    IGraphicsPaneViewModel ReferencePaneViewModel { get; set; }
    IGraphicsPaneViewModel ActualPaneViewModel { get; set; }
    void Initialize(IEnumerable<Toy> references, IEnumerable<Toy> actuals, Alignment alignment);
    void AddSelectedActualPoint(ISupportMarkers selection);
    void RemoveLastSelectedCloudPoint();
    void AddSelectedReferencePoint(ISupportMarkers marker);
    void RemoveLastSelectedReferencePoint();
    LocationMarker UpdateReferenceHoverMarker(ISupportMarkers cadSelection);
    LocationMarker UpdateActualHoverMarker(ISupportMarkers cadSelection);
}
