/*
 * Wires the pane manager into composition and fans calls out to a set of graphics panes.
 * GraphicsPaneMgrController is exported as one shared IGraphicsPaneMgrController and only forwards
 * application startup and shutdown to the injected graphics provider controller. GraphicsPaneMgr
 * keeps its panes in a HashSet and locks that set for each read or change, so panes can be added,
 * created, removed or moved between managers from different threads. Most public methods hand a
 * lambda to BroadcastToAllPanes, which runs it against each pane while the lock is held.
 */
#nullable enable
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Drawing.Imaging;
using System.Linq;

namespace GARSALIA.GraphicsPanes
{
    //////////////////////////////////////////////////////////
    // this glue code class is mostly about marking things
    // as [Export

    [Export(typeof(IGraphicsPaneMgrController))]
    [Shared]
    internal class GraphicsPaneMgrController : IGraphicsPaneMgrController
    {
        /// <summary>
        /// Supplied by the composition host through the importing constructor; the controller holds
        /// no other state.
        /// </summary>
        readonly IGraphicsProviderController _gfxProCont;

        [ImportingConstructor]
        public GraphicsPaneMgrController(IGraphicsProviderController gfxProCont)
        {
            _gfxProCont = gfxProCont;
        }

        public void OnAppStartup()
        {
            _gfxProCont.OnAppStartup();
        }

        public void OnAppShutdown(bool unitTestForceCleanup = false)
        {
            // The unit-test cleanup flag is passed through unchanged; whatever it does happens in
            // the provider controller.
            _gfxProCont.OnAppShutdown(unitTestForceCleanup);
        }
    }

    ///////////////////////////////////////////////////////////
    // GraphicsPaneMgr contains a (thread-safe) collection of panes
    // and provides easy methods to make the same call to all of
    // them without needing to worry about iterating over the collection

    public class GraphicsPaneMgr : IGraphicsPaneMgr
    {
        /// <summary>
        /// Because the store is a HashSet, adding a pane that is already present (by its equality)
        /// leaves the set unchanged.
        /// </summary>
        public void AddPane(IGraphicsPane pane)
        {
            lock (_panes)
            {
                _panes.Add(pane);
            }
        }

        public IGraphicsPane AddPane(bool filtered, IGraphicsTranslatorSet translatorSet, object attachPoint, IGraphicsPaneContainer graphicsPaneContainer, bool visualEffectsEnabled, UnitsProfile graphicsUnitsProfile, IGraphicsProviderFactory factory)
        {
            lock (_panes)
            {
                // The pane is constructed while the lock is held, so other calls on this manager
                // wait for the GraphicsPane constructor to finish.
                var ggpane = new GraphicsPane(filtered, translatorSet, attachPoint, graphicsPaneContainer, visualEffectsEnabled, graphicsUnitsProfile, factory);
                _panes.Add(ggpane);
                return ggpane;
            }
        }

        public void RemovePane(IGraphicsPane pane)
        {
            lock (_panes)
            {
                // The pane is disposed whether or not it was in this set, and only if it
                // implements IDisposable.
                _panes.Remove(pane);
                if (pane is IDisposable d)
                    d.Dispose();
            }
        }

        public IEnumerable<IGraphicsPane> GetPanes()
        {
            lock (_panes)
            {
                return _panes;
            }
        }

        public void Accept(IGraphicsPane graphicsPane, IGraphicsPaneMgr currentOwner)
        {
            // A null owner falls through this check and the next one, so nothing is removed and
            // the pane is simply added here.
            if (this == currentOwner)
                return;
            //  remove the pane from the previous owner, and add it to this one ...
            if (currentOwner is GraphicsPaneMgr previousOwner)
            {
                // Only a GraphicsPaneMgr owner has its set changed; the previous owner's lock is
                // released before this manager's lock is taken, so the two locks are never held
                // together.
                lock (previousOwner._panes)
                    previousOwner._panes.Remove(graphicsPane);
            }
            lock (_panes)
                _panes.Add(graphicsPane);
        }

        /// <summary>
        /// The set is also the lock object for every method here that reads or changes the
        /// collection.
        /// </summary>
        readonly HashSet<IGraphicsPane> _panes = new HashSet<IGraphicsPane>();

        /// <summary>
        /// Each action runs with the lock held, so AddPane, RemovePane and Accept on other threads
        /// wait until every pane has been called; an exception from one pane leaves the loop and
        /// the remaining panes are not called.
        /// </summary>
        private void BroadcastToAllPanes(Action<IGraphicsPane> act)
        {
            lock (_panes)
            {
                foreach (IGraphicsPane p in _panes)
                    act(p);
            }
        }

        public void AppendMeshToGraphic(object obj, NMesh toAppend)
        {
            BroadcastToAllPanes(p => { p.AppendMeshToGraphic(obj, toAppend); });
        }

        public void AddGraphicsForObjects(IEnumerable<object> objs)
        {
            BroadcastToAllPanes(p => { p.AddGraphicsForObjects(objs); });
        }

        public void UpdateGraphicsForObjects(IEnumerable<object> objs, int updateLevel = GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, bool forceImmediate = false)
        {
            BroadcastToAllPanes(p => { p.UpdateGraphicsForObjects(objs, updateLevel, forceImmediate); });
        }

        public void RemoveGraphicsForObjects(IEnumerable<object> objs)
        {
            BroadcastToAllPanes(p => { p.RemoveGraphicsForObjects(objs); });
        }

        public void RemoveAndUpdateGraphicsForObjects(IEnumerable<object> objs)
        {
            BroadcastToAllPanes(p => { p.RemoveAndUpdateGraphicsForObjects(objs); });
        }
        public void RemoveAllGraphics()
        {
            BroadcastToAllPanes(p => { p.RemoveAllGraphics(); });
        }
        public List<object> GetObjectsWithGraphicsInPane()
        {
            List<object> rvall = new List<object>();
            lock (_panes)
            {
                foreach (IGraphicsPane pane in _panes)  //should only be one pane in practice 
                    rvall.AddRange(pane.GetObjectsWithGraphicsInPane());
            }
            // Distinct drops objects reported by more than one pane: pane lists [a, b] and [b, c]
            // give [a, b, c].
            return rvall.Distinct().ToList();
        }

        public void PauseGraphicalUpdates()
        {
            BroadcastToAllPanes(p => { p.PauseGraphicalUpdates(); });
        }

        public void ResumeGraphicalUpdates()
        {
            // Every pane's queue is waited on first and only then is resume broadcast, so resuming
            // comes after the work already queued.
            WaitForQueueToCatchUp(); //should be a no op
            BroadcastToAllPanes(p => { p.ResumeGraphicalUpdates(); });
        }

        public void WaitForQueueToCatchUp()
        {
            BroadcastToAllPanes(p => { p.WaitForQueueToCatchUp(); });
        }

        /// <summary>
        /// The getter reads a single pane, the first in HashSet enumeration order, and returns 0
        /// when there are no panes; that pane's property is read after the lock is released.
        /// </summary>
        public double SelectionProximityInInches
        {
            get
            {
                IGraphicsPane? first = null;
                lock (_panes)
                {
                    if (_panes.HasElements())
                        first = _panes.First();
                }
                if (first == null)
                    return 0;
                return first.SelectionProximityInInches;
            }
            set
            {
                // The setter writes the same value to every pane.
                BroadcastToAllPanes(p => { p.SelectionProximityInInches = value; });
            }
        }
        public void RequestSceneUpdate(bool forceHardRefresh = false)
        {
            BroadcastToAllPanes(p => { p.RequestSceneUpdate(forceHardRefresh); });
        }
        public void SetNavAxisFrame(NTransform newTriadTransform)
        {
            BroadcastToAllPanes(p => { p.SetNavAxisFrame(newTriadTransform); });
        }
        /// <summary>
        /// Disposes each pane that implements IDisposable but leaves all of them in the set.
        /// </summary>
        public void Dispose()
        {
            lock (_panes)
            {
                foreach (var p in _panes)
                {
                    if (p is IDisposable d)
                        d.Dispose();
                }
            }
        }
        public event IGraphicsPaneMgr.LiveReadoutHandler? OnMouseoverChangedEvent;
        /// <summary>
        /// Raises the event with the given info; when there are no subscribers the null-conditional
        /// call does nothing.
        /// </summary>
        public void OnMouseoverChanged(SelectedObInfo obInfo)
        {
            OnMouseoverChangedEvent?.Invoke(obInfo);
        }
    }
}
