/*
 * Defines the host a pane reports to. The host supplies a display scale factor and receives user
 * input from the window: dropped files, mouse-over, click and geometric selection, poly-select
 * points, object drags, key queries and size changes.
 */
using GARSALIA.Core;
using GARSALIA.Graphics;
using System.Collections.Generic;

namespace GARSALIA.GraphicsPanes
{
    public interface IGraphicsPaneContainer
    {
        //read properties
        double DisplayScaleFactor { get; }

        //user input from window
        void OnGraphicsPaneFilesDropped(IEnumerable<string> files);
        void OnGraphicsPaneObjectMouseOver(SelectedObInfo selObInfo, MouseOverEventType mouseOverEventType, Ray selRay);
        void OnGraphicsPaneObjectMouseSelect(SelectedObInfo selObInfo, GraphicalSelectionMethod selMethod, Ray selRay);
        /// <summary>
        /// Geometric selection passes lists of infos and rays, unlike the single-object mouse-over
        /// and click callbacks.
        /// </summary>
        void OnGraphicsPaneObjectsGeomSelect(List<SelectedObInfo> selObInfoList, GraphicalSelectionMethod selMethod, List<Ray> selectionRays);
        void OnGraphicsPanePolySelectPointAdded(WindowPos ptLoc);
        void OnGraphicsPaneObjectDrag(object ob, int obIdx, NVector3 startPosWorld, NVector3 endPosWorld, Ray selRay);
        bool IsKeyPressed(object key, bool exclusive);
        void OnGraphicsSizeChanged();
    }
}
