/*
 * Wraps a Prism IRegionManager as a shared service that adds, removes, activates and clears views
 * in named regions. Most changes are queued on the injected dispatcher, and the manager's regions
 * are read and changed under a lock on this instance, so updates from different callers do not
 * interleave. When a named region does not exist yet, adding a view registers a factory that
 * returns it, so Prism places the view once the region is created.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation.Regions;
using UI.Injection;

namespace UI.WpfCore.Services
{
    [Export(typeof(IGarsaliaRegionManager))]
    [Shared]
    internal class RegionManager : IGarsaliaRegionManager
    {
        private readonly IDispatcher _dispatcher;
        private readonly IRegionManager _manager;
        /// <summary>
        /// Both dependencies come from the container; with [Shared], one instance, and so one lock,
        /// serves every importer.
        /// </summary>
        [ImportingConstructor]

        public RegionManager(IDispatcher dispatcher, IRegionManager manager)
        {
            _dispatcher = dispatcher;
            _manager = manager;

        }

        /// <summary>
        /// Contains no await, so it registers synchronously on the caller's thread rather than
        /// through the dispatcher and returns an already completed task.
        /// </summary>
        public async Task RegisterWithRegion(string regionName, Func<object> view)
        {
            lock(this)
                _manager.RegisterViewWithRegion(regionName, view);
        }

        public async Task EmptyAndAddToRegion(string regionName, Func<object> viewFunc)
        {
            // The factory runs on the dispatcher thread and before the lock is taken, so building
            // the view does not hold the lock.
            await _dispatcher.BeginInvoke(() => {
                //this will instansiate the view, but not show it
                var view = viewFunc.Invoke();
                lock (this)
                {
                    if (_manager.Regions.ToList().Any(r => r.Name == regionName))
                    {
                        var region = _manager.Regions[regionName];

                        // Every active view except the new instance is removed. Because the
                        // factory returns a fresh object, this normally empties the active views
                        // before the add below.
                        var removeThese = region.ActiveViews.Where(v => v != view).ToList();
                        foreach (var remove in removeThese)
                        {
                            region.Remove(remove);
                        }
                        //if the old one was found,we are for once doing unnecessary work,
                        //since we are creating a new instance of the viewmodel and are going to use that
                        //but there is no convinient way around this, since the viewfunc always makes a new instance
                        //and there might be more things that use this region
                        if (!region.ActiveViews.Contains(view))
                        {
                            region.Add(view);
                        }
                    }
                    else
                    {
                        // The region is not created yet, so this registers a factory that returns
                        // the already-built instance instead of calling viewFunc again, keeping
                        // the same object.
                        _manager.RegisterViewWithRegion(regionName, () => view);
                    }
                }
            });
        }

        public IReadOnlyDictionary<string, List<object>> ViewsInRegions
        {
            get
            {
                lock (this)
                {
                    // Returns a snapshot: each region's Views is copied into a new list, so later
                    // region changes do not alter the returned dictionary.
                    return _manager.Regions.ToDictionary(r => r.Name, r => r.Views.ToList());
                }
            }
        }

        public async Task AddToRegion(string regionName, object view, bool activate = true)
        {
            await _dispatcher.BeginInvoke(() =>
            {
                lock (this)
                {
                    if (_manager.Regions.ToList().Any(r => r.Name == regionName))
                    {
                        var region = _manager.Regions[regionName];

                        // Adds only when absent, so a repeat call for the same view just activates
                        // it again.
                        if (!_manager.Regions[regionName].Views.Contains(view))
                        {
                            _manager.AddToRegion(regionName, view);
                        }
                        if (activate)
                        {
                            region.Activate(view);
                        }
                    }
                    else
                    {
                        // The activate flag is not applied in this branch; Prism adds the view
                        // when the region appears.
                        _manager.RegisterViewWithRegion(regionName, () => view);
                    }
                }
            });
        }

        /// <summary>
        /// Unlike the other mutators, this runs synchronously on the caller's thread and does
        /// nothing if the region is missing.
        /// </summary>
        public void Activate(string regionName, object view)
        {
            lock (this)
            {
                if (_manager.Regions.ToList().Any(r => r.Name == regionName))
                {
                    _manager.Regions[regionName].Activate(view);
                }
            }
        }

        public async Task RemoveFromRegion(string regionName, object view)
        {
            await _dispatcher.BeginInvoke(() =>
            {
                lock (this)
                {
                    // Does nothing when the region is missing or does not hold the view.
                    if (_manager.Regions.ToList().Any(r => r.Name == regionName) && _manager.Regions[regionName].Views.Contains(view))
                    {
                        _manager.Regions[regionName].Remove(view);
                    }
                }
            });
        }

        public async Task ClearRegion(string regionName)
        {
            await _dispatcher.BeginInvoke(() =>
            {
                lock (this)
                {
                    if (_manager.Regions.ToList().Any(r => r.Name == regionName))
                    {
                        // ToList copies the views first, because removing from the live collection
                        // while enumerating it would invalidate the enumerator.
                        foreach (var thisView in _manager.Regions[regionName].Views.ToList())
                        {
                            _manager.Regions[regionName].Remove(thisView);
                        }
                    }
                }
            });
        }
    }
}
