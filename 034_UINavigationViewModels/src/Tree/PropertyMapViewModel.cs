/*
 * Builds a property panel for the current set of toy view models. It holds a ContainerMap of their
 * properties, a named template when a single item carries one, and, for several items, a wrapper
 * per property over the synced values. Rebuild releases earlier tokens and wrappers, then
 * InnerRebuild detaches old handlers, fills Map under the items read lock, hooks value-changed
 * handlers, fires ItemsChanged and registers a LocationChanged handler per item. RebuildCheck
 * builds a fresh map and compares it with the current one: it either rebuilds, handing the new map
 * over through _newMap, or just refreshes values. An SPC context change reloads the items with
 * their equivalents in the new context.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Reflection;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;

namespace UI.Navigation.ViewModels.Tree;

[Export(typeof(IPropertyMap))]
[Export(typeof(IMultiPanel))]
public class PropertyMapViewModel : PropertyPanelViewModelBase, IPropertyMap
{
    #region Construction

    public PropertyMapViewModel(IFacade facade)
        : base(facade)
    {
        facade.SPCManager.SPCContextChanged += OnContextChanged;
    }

    #endregion Construction

    public string? SingleTemplate { get; private set; }
    public ContainerMap? Map { get; private set; }

    /// <summary>
    /// Replaces every reference to the old view model in the items list while holding the write
    /// lock. Returns true when something was replaced or when the new view model is already
    /// reachable from an item.
    /// </summary>
    protected override bool UpdateForToySwapIfNeeded(IToyViewModel oldVm, IToyViewModel newVm)
    {
        var swapped =  false;
        _itemsLock.EnterWriteLock();
        try
        {
            for (var i = 0; i < _items.Count; i++)
            {
                if (ReferenceEquals(_items[i], oldVm))
                {
                    _items[i] = newVm;
                    swapped = true;
                }
            }

            return swapped || IsInPanel(newVm);
        }
        finally
        {
            _itemsLock.ExitWriteLock();
        }
    }

    private bool IsInPanel(IToyViewModel toMatch)
    {
        foreach (var i in _items)
        {
            if (i is RefreshableVmBase rvb)
            {
                if (SearchDescendants(rvb, toMatch))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Depth-first search through refreshable properties that returns true when start itself or any
    /// nested refreshable is the same instance as toMatch; only RefreshableVmBase entries are
    /// followed.
    /// </summary>
    private static bool SearchDescendants(RefreshableVmBase start, IToyViewModel toMatch)
    {
        if (ReferenceEquals(start, toMatch))
        {
            return true;
        }

        var refreshables = start.GetRefreshableProperties().OfType<RefreshableVmBase>().ToList();
        if (refreshables.OfType<IToyViewModel>().Contains(toMatch))
        {
            return true;
        }

        foreach (var r in refreshables)
        {
            if (SearchDescendants(r, toMatch))
            {
                return true;
            }
        }

        return false;
    }

    protected override void Rebuild()
    {
        // Tokens and multi wrappers belong to the previous map, so they are released before
        // InnerRebuild creates new ones.
        _refreshTokens.ForEach(t => { t?.Dispose(); });
        _refreshTokens.Clear();
        lock (_multiProperties)
        {
            _multiProperties.Clear();
        }

        InnerRebuild();
    }

    protected void InnerRebuild()
    {
        // Handlers from the previous build are detached before the disposed check, so they are
        // removed even when the panel is already disposed.
        _removeHandlersOnDispose.ForEach(a => { a(); });
        _removeHandlersOnDispose.Clear();
        if (_disposed)
        {
            return;
        }

        SingleTemplate = null;
        Map = null;
        RaisePropertyChanged(nameof(TitleForPropertiesWindow));
        RaisePropertyChanged(nameof(FirstNodeDescriptor));
        RaisePropertyChanged(nameof(AnyLocked));

        // With no items, Map and SingleTemplate stay null, and listeners are still told that the
        // items changed.
        if (!HasItems)
        {
            EventManager.Fire(Events.ItemsChanged, null).Wait();
            return;
        }

        _itemsLock.EnterReadLock();
        try
        {
            // create the map of stuff to display
            Map = _newMap ?? MapHelper.CreateMap(_items);
            _newMap = null;

            // see if we have a template for this
            if (_items.Count == 1)
            {
                // The key comes from a TemplateAttribute on the single item's runtime type; a
                // missing or blank key leaves SingleTemplate null.
                var templateAttr = _items[0].GetType().GetCustomAttribute<TemplateAttribute>();
                if (!string.IsNullOrWhiteSpace(templateAttr?.Key))
                {
                    SingleTemplate = templateAttr.Key;
                }
            }

            // monitor all the properties
            if (Map is not null)
            {
                var propList = Map.AllProperties();
                // A single item binds each property straight to its value. Several items get a
                // MultiWrapper over the synced value sources, and a null wrapper leaves that
                // property's data context unset.
                if (_items.Count == 1)
                {
                    foreach (var prop in propList)
                    {
                        prop.PreparedDataContext = prop.Value;
                        prop.ValueChangedEvent += SingleItemPropertyValueChangedEvent;
                        // Handler removal is recorded so a rebuild or OnDispose can detach it.
                        _removeHandlersOnDispose.Add(() => prop.ValueChangedEvent -= SingleItemPropertyValueChangedEvent);
                    }
                }
                else
                {
                    lock (_multiProperties)
                    {
                        //pull up and bind to the ui
                        foreach (var prop in propList)
                        {
                            var ux = MultiWrapper.Factory(Facade, prop.Property, new([.. prop.SyncedProperties.Select(p => p.ValueSource)]), () => this);
                            if (ux is not null)
                            {
                                prop.PreparedDataContext = ux;
                                _multiProperties.Add(ux);
                            }

                            prop.ValueChangedEvent += MultiItemPropertyValueChangedEvent;
                            _removeHandlersOnDispose.Add(() => prop.ValueChangedEvent -= MultiItemPropertyValueChangedEvent);
                        }
                    }
                }
            }
        }
        finally
        {
            _itemsLock.ExitReadLock();
        }

        _logger.Debug($"{Map}");

        // Wait blocks until the ItemsChanged listeners finish, and this call sits between the two
        // read-lock sections rather than inside either.
        EventManager.Fire(Events.ItemsChanged, null).Wait();

        _itemsLock.EnterReadLock();
        try
        {
            foreach (var item in _items)
            {
                // A location change only queues a RebuildCheckPacket; the returned token is
                // disposed on the next Rebuild or on OnDispose.
                var refreshToken = item.EventManager.Register(ToyVmEvent.LocationChanged, async () => { _queue.Enqueue(new RebuildCheckPacket()); });
                _refreshTokens.Add(refreshToken);
            }
        }
        finally
        {
            _itemsLock.ExitReadLock();
        }
    }

    private void MultiItemPropertyValueChangedEvent(object? sender, EventArgs e)
    {
        if (sender is PropertyDisplay prop)
        {
            // The replaced wrapper is taken out of _multiProperties, so only current wrappers
            // receive refresh and culture calls.
            var oldMM = prop.PreparedDataContext as IRefreshable;
            var ux = MultiWrapper.Factory(Facade, prop.Property, new([.. prop.SyncedProperties.Select(p => p.ValueSource)]), () => this);
            if (ux is not null)
            {
                prop.PreparedDataContext = ux;
                lock (_multiProperties)
                {
                    _multiProperties.Remove(oldMM);

                    _multiProperties.Add(ux);
                }
            }
        }
    }

    private static void SingleItemPropertyValueChangedEvent(object? sender, EventArgs e)
    {
        if (sender is PropertyDisplay prop)
        {
            prop.PreparedDataContext = prop.Value;
        }
    }

    protected override void RebuildCheck()
    {
        if (_suppressRefreshes)
        {
            return;
        }

        _itemsLock.EnterReadLock();
        ContainerMap newMap;
        try
        {
            newMap = MapHelper.CreateMap(_items);
        }
        finally
        {
            _itemsLock.ExitReadLock();
        }

        // A map of a different shape forces a full rebuild; an equal map only updates property
        // values and refreshes each multi wrapper.
        if (!newMap.Equals(Map))
        {
            _logger.Debug("Property maps do not match; rebuilding props panel");
            _newMap = newMap;
            Rebuild();
            return;
        }

        Map?.UpdatePropertyValues();

        lock (_multiProperties)
        {
            _multiProperties.ForEach(mm =>
            {
                if (mm is not null)
                {
                    mm.ProcessorRefresh();
                }
            });
        }
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        if (Map is null)
        {
            return;
        }

        foreach (var c in Map.AllContainers())
        {
            // Container headers are re-read so they follow the new culture.
            c.RaisePropertyChanged(nameof(ContainerDisplay.HeaderString));
        }

        lock (_multiProperties)
        {
            foreach (var x in _multiProperties.OfType<ICultureChanged>())
            {
                x.OnCultureChanged();
            }
        }
    }

    protected virtual bool RespondToContextChanged => true;

    private void OnContextChanged(object? sender, EventArgs e)
    {
        if (!RespondToContextChanged)
        {
            return;
        }

        _itemsLock.EnterReadLock();
        List<IToyViewModel> tvmsCopy;
        try
        {
            // Each item is mapped to the view model of the equivalent toy of its first holder in
            // the new context; items with no equivalent are dropped.
            tvmsCopy = _items.Select(tvm => Facade.ViewModelManager.ViewModelForToy(Facade.Building.GetEquivalentCubbyForContext(tvm.GetToy().GetFirstHolderOfMe())?.GetToy()))
                             .Where(tvm => tvm is not null).ToList();
        }
        finally
        {
            _itemsLock.ExitReadLock();
        }

        LoadItems(tvmsCopy);
        Facade.RequestRefresh(tvmsCopy);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        Facade.SPCManager.SPCContextChanged -= OnContextChanged;
        // Detaches the value-changed handlers and disposes the refresh tokens left from the last
        // build.
        _removeHandlersOnDispose.ForEach(a => { a(); });
        _refreshTokens.ForEach(t => { t?.Dispose(); });
    }

    private readonly List<Action> _removeHandlersOnDispose = [];

    #region Fields

    private ContainerMap? _newMap;

    #endregion Backing Fields

    #region Constants, et al

    private static readonly ILogIt _logger = LogItFactory.Instance.GetLogger(nameof(PropertyMapViewModel));

    #endregion Constants, et al
}
