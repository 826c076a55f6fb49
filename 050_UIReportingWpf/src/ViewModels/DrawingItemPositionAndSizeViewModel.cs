/*
 * Presents the position, size, anchor and aspect-ratio lock of one or more selected drawing items
 * as a single set of editable properties for a property panel. The constructor subscribes to each
 * item's PropertyChanged event, and every such change asks the facade, taken from the first item,
 * to refresh this view model. The subscription tokens are disposed in OnDispose. The length
 * properties are built lazily as MultiLengthValue wrappers over the matching values of all items.
 * AnchorPos and LockAspectRatio combine the items' values when read and copy a written value to
 * every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;

namespace UI.Reporting.Wpf.ViewModels;

public class DrawingItemPositionAndSizeViewModel : RefreshableVmBase
{
    /// <summary>
    /// Registration handles from each item's event manager, kept so OnDispose can release them.
    /// </summary>
    private readonly List<IDisposable> _toks = new();
    private List<DrawingItemBaseToyViewModel> _selectedItems;
    private IPropertyPanel _propsPanel;
    private LengthValue _leftValue;
    private LengthValue _topValue;
    private LengthValue _widthValue;
    private LengthValue _heightValue;
    private IFacade _facade;

    public DrawingItemPositionAndSizeViewModel(IPropertyPanel propsPanel, List<DrawingItemBaseToyViewModel> selectedItems)
    {
        _propsPanel = propsPanel;
        _selectedItems = selectedItems;
        // All items are treated as sharing the first item's facade; an empty list leaves it null.
        _facade = _selectedItems?.FirstOrDefault()?.Facade;
        foreach (var drawingItemVm in _selectedItems)
        {
            _toks.Add(drawingItemVm?.EventManager.Register(ToyVmEvent.PropertyChanged, () => { _facade.RequestRefresh(this); }));
        }
    }

    public AnchorPosition AnchorPos
    {
        get
        {
            // Mixed anchors fall back to Up, so two items with different anchors read as Up, as
            // does an empty selection.
            AnchorPosition returnValue = AnchorPosition.Up;
            if (_selectedItems.Count > 0)
            {
                returnValue = _selectedItems[0].AnchorPos;
                if (_selectedItems.Any(s => s.AnchorPos != returnValue))
                {
                    returnValue = AnchorPosition.Up;
                }
            }

            return returnValue;
        }
        set
        {
            foreach (var s in _selectedItems)
            {
                s.AnchorPos = value;
            }

            // The setter raises no notification itself, so it refreshes explicitly to re-raise
            // AnchorPos.
            ProcessorRefresh();
        }
    }

    [Refreshable]
    public LengthValue LeftValue
    {
        get
        {
            // Created once and cached; the panel is passed as a getter so the wrapper reads the
            // field at the time of use.
            if (_leftValue == null)
            {
                _leftValue = new MultiLengthValue(_facade, _selectedItems.Select(s => s.LeftValue), _selectedItems, () => _propsPanel);
            }

            return _leftValue;
        }
    }

    [Refreshable]
    public LengthValue TopValue
    {
        get
        {
            if (_topValue == null)
            {
                _topValue = new MultiLengthValue(_facade, _selectedItems.Select(s => s.TopValue), _selectedItems, () => _propsPanel);
            }

            return _topValue;
        }
    }

    [Refreshable]
    public LengthValue WidthValue
    {
        get
        {
            if (_widthValue == null)
            {
                _widthValue = new MultiLengthValue(_facade, _selectedItems.Select(s => s.WidthValue), _selectedItems, () => _propsPanel);
            }

            return _widthValue;
        }
    }

    [Refreshable]
    public LengthValue HeightValue
    {
        get
        {
            if (_heightValue == null)
            {
                _heightValue = new MultiLengthValue(_facade, _selectedItems.Select(s => s.HeightValue), _selectedItems, () => _propsPanel);
            }

            return _heightValue;
        }
    }

    public bool LockAspectRatio
    {
        // True only when every item locks its ratio; an empty selection reads true because All is
        // vacuously true.
        get => _selectedItems.All(s => s.LockAspectRatio);
        set
        {
            foreach (var s in _selectedItems)
            {
                s.LockAspectRatio = value;
            }
        }
    }

    protected override void OnDispose()
    {
        foreach (var disposable in _toks)
        {
            disposable?.Dispose();
        }

        base.OnDispose();
    }

    public override void ProcessorRefresh()
    {
        // AnchorPos has no Refreshable attribute, so its change is raised here by name.
        RaisePropertyChanged("AnchorPos");
        base.ProcessorRefresh();
    }
}
