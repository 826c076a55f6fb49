/*
 * Removes one working color stop from fixed colorizer settings, and undo adds the same instance
 * back.
 */
using System;

using System.Threading;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Colorizer.FixedColorStops;

public class RemoveFixedStopCommand : CommandBase
{
    private readonly FixedColorizerSettings _settings;
    private readonly WorkingColorStop _stopToRemove;

    public RemoveFixedStopCommand(IFacade facade, FixedColorizerSettings settings, WorkingColorStop stopToRemove) : base(facade)
    {
        _settings = settings;
        _stopToRemove = stopToRemove;
    }

    public override Exception CanExecuteException { get; }

    public override void Do(CancellationToken cancelToken = default)
    {
        // End stops cannot be removed. The check throws before the settings change, so a failed
        // call leaves them intact.
        if (_stopToRemove.StopColor is EndStopColor)
        {
            throw new CommandFailureException(CommandStrings.Cannot_remove_end_stops_);
        }
        _settings.Remove(_stopToRemove);
    }

    public override void Undo()
    {
        // Passes back the stop object that Do removed.
        _settings.Add(_stopToRemove);
    }

    public override string Description { get; set; }
}
