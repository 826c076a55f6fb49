using System;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// ToyVis holds the visibility states to restore. Do clears the active isolation, and Undo installs
/// a fresh ExitIsolationCommand built from ToyVis.
/// </summary>
public class ExitIsolationCommand : CommandBase
{
    public Dictionary<Toy, VisibilityState> ToyVis { get; }
    private Dictionary<Toy, VisibilityState> _startState;

    public override Exception CanExecuteException => null;

    public ExitIsolationCommand(IFacade facade, Dictionary<Toy, VisibilityState> toyVis) : base(facade)
    {
        ToyVis = toyVis;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        _startState = new();
        foreach (KeyValuePair<Toy, VisibilityState> toyVis in ToyVis)
        {
            IToyViewModel vm = Facade.ViewModelManager.ViewModelForToy(toyVis.Key);
            // Toys that have no view model are skipped and not recorded, so Undo touches only the
            // toys whose state was actually changed.
            if (vm != null)
            {
                _startState.Add(toyVis.Key, vm.VisibilityState);
                vm.VisibilityState = toyVis.Value;
            }
        }
        Facade.IsolationCommand = null;
    }
    public override void Undo()
    {
        foreach (KeyValuePair<Toy, VisibilityState> toyVis in _startState)
            Facade.ViewModelManager.ViewModelForToy(toyVis.Key).VisibilityState = toyVis.Value;
        // Re-entering isolation means the next exit must restore the states that were visible
        // before isolation began.
        Facade.IsolationCommand = new ExitIsolationCommand(Facade, ToyVis);
    }

    public override string Description
    {
        get => CommandStrings.ExitIsolation;
        set { }
    }
}
