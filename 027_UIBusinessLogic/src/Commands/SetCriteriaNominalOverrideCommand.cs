/*
 * Sets a nominal override value on toleranced criteria providers as an undoable command. Do throws
 * when CanExecuteException is set, then keeps only the providers that the helper says can take the
 * new value, and applies the change to them. Undo reverts that same list and Redo reapplies it.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class SetCriteriaNominalOverrideCommand : SetCriteriaNominalCommandBase
{
    private readonly double _newNominalValue;

    private List<ModifyOverrideHelper> _providersToModify;

    public SetCriteriaNominalOverrideCommand(IFacade facade, List<ITolerancedCriteriaProvider> providers, double newNominalValue) : base(facade, providers)
    {
        _newNominalValue = newNominalValue;
    }

    /// <summary>
    /// Merges several commands into one: all their providers are joined, while the facade and
    /// nominal value come from the first command.
    /// </summary>
    [CoalescingCostructor]
    public SetCriteriaNominalOverrideCommand(List<SetCriteriaNominalOverrideCommand> cmds)
        : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd._providers).ToList(), cmds[0]._newNominalValue)
    {
    }

    /// <summary>
    /// Chooses the command by flag: true adds a nominal override and false removes it.
    /// </summary>
    public static ICommandBase Create(IFacade facade, List<ITolerancedCriteriaProvider> providers, bool overrideNominal)
    {
        return overrideNominal
            ? new AddNominalOverrideCommand(facade, providers)
            : new RemoveNominalOverrideCommand(facade, providers);
    }

    private void ModifyOverrides()
    {
        _providersToModify.ForEach(ModifyOverrideHelper.ModifyOverride);
    }

    private void RevertOverrides()
    {
        _providersToModify.ForEach(ModifyOverrideHelper.RevertModification);
    }

    #region CommandBase overrides

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
        {
            throw CanExecuteException;
        }

        _providersToModify = ModifyOverrideHelper.GetProvidersThatCanBeModified(_providers, _newNominalValue);

        // With no modifiable provider, LastResult is false and nothing changes; the empty list
        // then makes a later Undo or Redo do nothing.
        if (!_providersToModify.Any())
        {
            LastResult = false;
            return;
        }

        ModifyOverrides();
    }

    public override void Undo() => RevertOverrides();

    public override void Redo() => ModifyOverrides();

    #endregion
}
