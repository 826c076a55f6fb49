using GARSALIA.Core.Annotations;
using GARSALIA.Core;
using System.Collections.Generic;

namespace GARSALIA.GraphicsPanes
{
    /// <summary>
    /// Methods to be inherited by both individual panes and groups of panes
    /// </summary>
    public interface IGraphicsPaneBase
    {
        //add and update model portrayal
        void AddGraphicsForObjects(IEnumerable<object> objs);
        /// <summary>
        /// UPDATELEVEL_NOT_SPECIFIED leaves the level open; forceImmediate asks for the update to
        /// skip the usual flush timing.
        /// </summary>
        void UpdateGraphicsForObjects(IEnumerable<object> objs, int updateLevel = GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, bool forceImmediate = false);
        void RemoveGraphicsForObjects(IEnumerable<object> objs);
        /// <summary>
        /// Removes the graphics and updates them again in one call.
        /// </summary>
        void RemoveAndUpdateGraphicsForObjects(IEnumerable<object> objs);
        void RemoveAllGraphics();

        //append mesh to graphic
        void AppendMeshToGraphic(object obj, NMesh newMesh);

        //access
        [CanBeNull]
        List<object> GetObjectsWithGraphicsInPane();

        //mouse over properties
        double SelectionProximityInInches { get; set; }

        //update flushing
        void PauseGraphicalUpdates();
        /// <summary>
        /// Each resume should follow a pause so that updates held back are flushed.
        /// </summary>
        void ResumeGraphicalUpdates();
        /// <summary>
        /// Blocks until the queued graphics work has been processed.
        /// </summary>
        void WaitForQueueToCatchUp();
        /// <summary>
        /// forceHardRefresh asks for a full refresh instead of a light one.
        /// </summary>
        void RequestSceneUpdate(bool forceHardRefresh = false);

        //misc
        void SetNavAxisFrame(NTransform triadTransform);
    }
}
