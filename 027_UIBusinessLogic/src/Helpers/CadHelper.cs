/*
 * Tracks three kinds of CAD overlays in graphics panes: one highlighted CAD sub-entity, a set of
 * temporary target markers keyed by component selection, and one mouse-over marker. Highlight and
 * target calls act at once under locks. Mouse-over updates and clears are posted to a queue and
 * applied in order by HandlePackets. Adding an object to a pane's object filter is how it gets
 * shown in that pane, while redraws and removals go through the facade's pane manager. Cleanup
 * gathers all this state under the locks and then unhighlights or removes it with two pane-manager
 * calls.
 */
using System;
using GARSALIA.Core;
using System.Threading;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using System.Collections.Generic;

namespace UI.BusinessLogic.Helpers
{
    public class CadHelper : GarsaliaLightVmBase, ICadHelper
    {
        /// <summary>
        /// The single highlighted sub-entity, guarded by locking _helperQueue, which doubles as the
        /// lock object for highlight state.
        /// </summary>
        private CADModelEntityWrapper _currHighlight;
        private readonly NQueueAdvanced<object> _helperQueue;
        private readonly IFacade _facade;
        /// <summary>
        /// Set by HandlePackets. After the first update the same object is kept, and later updates
        /// change only its point and normal.
        /// </summary>
        private LocationMarker _mouseOverMarker;
        /// <summary>
        /// Temporary targets keyed by component selection, so one selection has at most one marker.
        /// The dictionary is its own lock.
        /// </summary>
        private readonly Dictionary<IComponentSelection, LocationMarker> _tempPoints = new Dictionary<IComponentSelection, LocationMarker>();

        public CadHelper(IFacade facade)
        {
            _facade = facade;
            var b4sHelperQueueTypes = new HashSet<Type> { typeof(CadMouseOverUpdate), typeof(CadMouseOverClear) };
            // The queue hands posted messages to HandlePackets as lists, and only the two private
            // message types are posted to it.
            _helperQueue = new NQueueAdvanced<object>(HandlePackets, "CadHelper Queue", b4sHelperQueueTypes, false, ThreadPriority.Normal);
        }

        #region ICadHelper Interface
        public void HighlightCad(SelectedObCADModelInfo selCADInfo, IGraphicsPane targetGraphicsPane)
        {
            // Selections whose owner exposes an Instrument toy are never highlighted. An owner
            // that exposes no toy falls through.
            if (selCADInfo == null || (selCADInfo.Ob as IExposeToy)?.GetToy() is Instrument)
                return;

            lock (_helperQueue)
            {
                // For the same sub-entity, there is nothing to do if it is still highlighted or if
                // both are null. If its flag was cleared elsewhere, it is unhighlighted and
                // highlighted again below.
                if (ReferenceEquals(selCADInfo.SubEntity, _currHighlight))
                {
                    if (_currHighlight?.Highlighted ?? true)
                        return;
                }

                if (_currHighlight != null)
                {
                    _currHighlight.Highlighted = false;
                    // The old highlight is redrawn through the pane manager so every pane drops
                    // it, using the same unspecified update level as other highlight updates.
                    _facade.GraphicsPaneMgr.UpdateGraphicsForObjects(_currHighlight.Yield(), updateLevel: GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
                }

                _currHighlight = selCADInfo.SubEntity;
                // A null sub-entity still clears the previous highlight, leaving none.
                if (_currHighlight == null)
                    return;
                _currHighlight.Highlighted = true;
                // An object already in the pane's filter only needs a redraw to show the new flag.
                // Otherwise, adding it to the filter draws it.
                if (targetGraphicsPane.GetObjectFilter().Contains(_currHighlight))
                {
                    targetGraphicsPane.UpdateGraphicsForObjects(_currHighlight.Yield(), updateLevel: GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
                }
                else
                {
                    targetGraphicsPane.AddToObjectFilter(_currHighlight.Yield());
                }
            }
        }

        public void ClearHighlight()
        {
            lock (_helperQueue)
            {
                if (_currHighlight == null)
                    return;

                _currHighlight.Highlighted = false;
                _facade.GraphicsPaneMgr.UpdateGraphicsForObjects(_currHighlight.Yield(), updateLevel: GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
                _currHighlight = null;
            }
        }

        public void AddTargetToCad(LocationMarker theLoc, IGraphicsPane targetGraphicsPane)
        {
            if (theLoc == null) return;

            lock (_tempPoints)
            {
                // A second marker for the same component selection is ignored, and the first one
                // stays shown.
                if (_tempPoints.ContainsKey(theLoc.ComponentSelection)) return;

                _tempPoints.Add(theLoc.ComponentSelection, theLoc);
                targetGraphicsPane.AddToObjectFilter(theLoc.Yield());
            }
        }

        public bool ContainsTarget(IComponentSelection target)
        {
            bool retVal;

            lock (_tempPoints)
            {
                retVal = _tempPoints.ContainsKey(target);
            }

            return retVal;
        }

        public void RemoveTarget(IComponentSelection componentSelection)
        {
            if (componentSelection == null) return;

            lock (_tempPoints)
            {
                LocationMarker lm;
                if (!_tempPoints.TryGetValue(componentSelection, out lm)) return;

                _tempPoints.Remove(componentSelection);
                // Removal goes through the pane manager rather than the pane it was added to.
                _facade.GraphicsPaneMgr.RemoveGraphicsForObjects(lm.Yield());
            }
        }

        public void UpdateMouseOverTarget(LocationMarker marker, IGraphicsPane targetGraphicsPane)
        {
            var cadMouseOverUpdate = new CadMouseOverUpdate
            { cadMarker = marker, targetGraphicsPane = targetGraphicsPane };
            _helperQueue.Enqueue(cadMouseOverUpdate);
        }

        public void ClearMouseOverTarget()
        {
            _helperQueue.Enqueue(new CadMouseOverClear());
        }
        #endregion

        private void HandlePackets(List<object> packets)
        {
            foreach (var packet in packets)
            {
                switch (packet)
                {
                    case CadMouseOverUpdate cmou:
                    {
                        var ptNorm = cmou.cadMarker;
                        // The first update adopts the caller's marker as the shared one. Later
                        // updates copy point and normal into it, so panes keep one moving marker
                        // object.
                        if (_mouseOverMarker == null)
                        {
                            _mouseOverMarker = ptNorm;
                        }
                        else
                        {
                            _mouseOverMarker.Pt = ptNorm.Pt;
                            _mouseOverMarker.Normal = ptNorm.Normal;
                        }

                        // This is done on every update, so a marker whose target pane changes is
                        // added to that pane as well.
                        cmou.targetGraphicsPane.AddToObjectFilter(_mouseOverMarker.Yield());
                    }
                        break;

                    case CadMouseOverClear cmoc:
                    {
                        if (_mouseOverMarker != null)
                        {
                            _facade.GraphicsPaneMgr.RemoveGraphicsForObjects(_mouseOverMarker.Yield());
                            _mouseOverMarker = null;
                        }
                    }
                        break;
                }
            }
        }

        public void Cleanup()
        {
            var updateList = new List<object>();
            var removeList = new List<object>();

            // State is collected under each lock, and the pane-manager calls run after both locks
            // are released.
            lock(_tempPoints)
            {
                removeList.AddRange(_tempPoints.Values);
                _tempPoints.Clear();
            }

            var hq = _helperQueue;
            lock(hq)
            {
                if (_currHighlight != null)
                {
                    _currHighlight.Highlighted = false;
                    updateList.Add(_currHighlight);
                    _currHighlight = null;
                }
            }

            if (_mouseOverMarker != null)
                removeList.Add(_mouseOverMarker);

            _facade.GraphicsPaneMgr.UpdateGraphicsForObjects(updateList, updateLevel: GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
            _facade.GraphicsPaneMgr.RemoveGraphicsForObjects(removeList);
        }

        protected override void OnDispose()
        {
            _helperQueue.Dispose();

            base.OnDispose();
        }

        #region Private Messages

        private class CadMouseOverUpdate
        {
            public LocationMarker cadMarker;
            public IGraphicsPane targetGraphicsPane;
        }

        private class CadMouseOverClear
        { }
        #endregion

    }
}
