/*
 * Changes the value of one working color stop, with undo and redo.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.Colorizer.FixedColorStops;

public class ModifyFixedColorValueCommand : CommandBase
{
    private readonly WorkingColorStop _wColorStop;
    private readonly double _nextValue;
    private double _oldValue;

    public ModifyFixedColorValueCommand(IFacade facade, WorkingColorStop wColorStop, double nextValue) : base(facade)
    {
        _wColorStop = wColorStop;
        _nextValue = nextValue;
    }

    public override Exception CanExecuteException { get; }

    public override void Do(CancellationToken cancelToken = default)
    {
        // The old value is captured when Do runs, so undo returns the stop to whatever it held at
        // that moment.
        _oldValue = _wColorStop.Value;
        // A new value within a 1e-14 tolerance of the current one counts as no change. In that
        // case LastResult is false and the stop is left as it is.
        if (_nextValue.IsEqualWithinTolerance(_oldValue, 1e-14))
        {
            LastResult = false;
            return;
        }

        UpdateValue(_nextValue);
    }

    public override void Undo()
    {
        UpdateValue(_oldValue);
    }

    public override void Redo()
    {
        UpdateValue(_nextValue);
    }

    private void UpdateValue(double value)
    {
        _wColorStop.Value = value;
    }

    public override string Description { get; set; }
}
