/*
 * Serves as the shared base for commands that add or remove nominal overrides. It holds the
 * providers, refuses execution when any provider's toy is locked, and counts as undoable only if
 * every provider's parent has nominal overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public abstract class SetCriteriaNominalCommandBase : CommandBase
{
    /// <summary>
    /// Protected and mutable so that subclasses and their coalescing constructors can read the
    /// providers.
    /// </summary>
    protected List<ITolerancedCriteriaProvider> _providers;

    protected SetCriteriaNominalCommandBase(IFacade facade, List<ITolerancedCriteriaProvider> providers) : base(facade)
    {
        _providers = providers;
    }

    public override Exception? CanExecuteException =>
        _providers.Any(p => p.ToyWithTolerance.GetToy().Locked)
            ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
            : null;

    /// <summary>
    /// All returns true on an empty list, so a command with no providers counts as undoable.
    /// </summary>
    protected override bool Undoable => _providers.All(p => p.ParentHasNominalOverrides());

    public override string Description
    {
        get => CommandStrings.Set_Criteria_Nominal;
        set { }
    }
}
