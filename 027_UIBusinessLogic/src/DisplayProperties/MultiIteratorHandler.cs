/*
 * Drives one shared slider value for several editable properties at once, so a multi-selection
 * edits them all through one iterator. Drag start snapshots each property's building value,
 * setting SliderValue clamps the new value and either previews it mid-drag or commits it, and drag
 * end commits once if the value moved. Each commit is a command whose undo writes every property's
 * snapshotted value back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties;

internal class MultiIteratorHandler<TBldg, TBldgNullable, TProperty, TIterator>
    where TProperty : EditableDataValue<TBldg, TBldgNullable>
    where TIterator : IteratorControlBase<TProperty,TBldg,TBldgNullable>
{
    /// <summary>
    /// Per-property building values captured at drag start; null outside a drag.
    /// </summary>
    private Dictionary<TProperty, TBldg> _dragStartValue;
    readonly IEnumerable<TProperty> _valuesIn;
    bool _inDrag;
    TBldg _sliderValue;
    readonly TIterator _iterator;
    readonly IFacade _facade;
    public MultiIteratorHandler(IEnumerable<TProperty> valuesIn, TIterator iterator, IFacade facade)
    {
        _facade = facade;
        _iterator = iterator;
        var valuesInList = valuesIn.ToList();
        _valuesIn = valuesInList;
        _sliderValue = valuesInList.Define(v => v.BuildingValue);
    }

    public ICommand OnDragStarted => new DelegateCommand(() =>
    {
        _dragStartValue = _valuesIn.ToDictionary(s => s, s => s.BuildingValue);
        _inDrag = true;
    });
    public ICommand OnDragEnded => new DelegateCommand(() =>
    {
        _inDrag = false;
        // Commits only when the slider differs from the combined start values, so a drag that
        // returns to its start adds no command.
        if (!_iterator.AreEqual(_sliderValue, _dragStartValue.Define(p => p.Value)))
        {
            RunCommand(_sliderValue);
        }
        // Cleared only after RunCommand so its undo copy still holds the pre-drag values.
        _dragStartValue = null;
    });
    public void OnIncreaseStep()
    {
        var val = _iterator.NextStepBuildingValue(_sliderValue);
        SliderValue = _iterator.GetDisplayValue(val);
    }

    public void OnDescreaseStep()
    {
        var val = _iterator.PreviousStepBuildingValue(_sliderValue);
        SliderValue = _iterator.GetDisplayValue(val);
    }
    public TBldg SliderValue
    {
        get => _iterator.GetDisplayValue(_sliderValue);
        set
        {
            var val = _iterator.GetBuildingValue(value);
            // Clamps in building units, e.g. with MaxValue 10 a value of 12 becomes 10.
            if (_iterator.GreaterThanMax(val))
                val = _iterator.DisplayProperty.MaxValue;
            if (_iterator.LessThanMin(val))
                val = _iterator.DisplayProperty.MinValue;
            if (!_iterator.AreEqual(_sliderValue,val))
            {
                _sliderValue = val;
                // Mid-drag changes are only previewed; with no OnSlideChanging handler nothing
                // happens until drag end.
                if (_inDrag && _iterator.OnSlideChanging != null)
                {
                    _iterator.OnSlideChanging(_sliderValue);
                }
                else if (!_inDrag)
                {
                    RunCommand(_sliderValue);
                }
                _iterator.DisplayProperty.ProcessorRefresh();
            }
        }
    }

    void RunCommand(TBldg newValue)
    {
        var cmd = new GenericCommand(_facade);

        _iterator.DisplayProperty.UpdateCommandDescriptionIfNeeded(cmd);
        // Copied before the command runs, so outside a drag it still holds the old values.
        var copy = _dragStartValue?.ToDictionary(p => p.Key, p => p.Value) ?? _valuesIn.ToDictionary(v => v, v => v.BuildingValue);
        cmd.OnDo = () =>
        {
            var cm = _iterator.CommandWhenChanged(newValue);
            cm?.Do();
            // No change command means nothing to undo.
            if (cm == null)
            {
                cmd.OnUndo = null;
            }
        };
        cmd.OnUndo = () =>
        {
            foreach (var property in copy)
            {
                property.Key.CommandWhenChanged(property.Value)?.Do();
            }
        };
        cmd.Run();
    }
}
