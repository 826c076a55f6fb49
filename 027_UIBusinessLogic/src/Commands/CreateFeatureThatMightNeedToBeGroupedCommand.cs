/*
 * Finds the commands in an executed command tree that created features needing a group, and wraps
 * the executed command in a command that adds those groups. The extension walks the command and
 * its nested commands depth-first and makes one GetOrAddNamedGroupCommand per such feature. It
 * returns true only when at least one was found. GroupNewlyCreatedFeaturesCommand keeps the
 * executed command as a nested command and forwards its exception check, description and undo flag
 * to it, while its own Do runs only the group commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public static class CreateFeatureThatMightNeedToBeGroupedExtensions
{
    public static bool CreatedFeaturesThatCanBeGrouped(this ICommandBase executedCommand, out GroupNewlyCreatedFeaturesCommand groupFeaturesCommand)
    {
        var list = executedCommand.GetFeaturesThatNeedToBeGroupedRecursive().ToList();
        groupFeaturesCommand = null;
        if (list.Any())
            groupFeaturesCommand = new GroupNewlyCreatedFeaturesCommand(
                executedCommand,
                list.Select(f => new GetOrAddNamedGroupCommand(executedCommand.Facade, f.GroupType)).ToList());

        return groupFeaturesCommand != null;
    }

    private static IEnumerable<ICreateFeatureThatMightNeedToBeGrouped> GetFeaturesThatNeedToBeGroupedRecursive(this ICommandBase command)
    {
        // The command itself comes first, then its nested commands in order; a group type found in
        // several commands yields one group command per occurrence.
        if (command is ICreateFeatureThatMightNeedToBeGrouped created)
            yield return created;

        foreach (var feature in command.NestedCommands.SelectMany(GetFeaturesThatNeedToBeGroupedRecursive))
            yield return feature;
    }
}

public class GroupNewlyCreatedFeaturesCommand : CommandWithCubbyResultsBase, ILogInternalCommand
{
    private readonly List<GetOrAddNamedGroupCommand> _createGroupCommands;
    private readonly ICommandBase _executedCommand;

    public GroupNewlyCreatedFeaturesCommand(ICommandBase executedCommand, List<GetOrAddNamedGroupCommand> createGroupCommands)
        : base(executedCommand.Facade)
    {
        _createGroupCommands = createGroupCommands;
        // The executed command is recorded as nested, but Do does not run it again.
        _nestedCommands.Add(executedCommand);
        _executedCommand = executedCommand;
    }
    /// <inheritdoc />
    public override void Do(CancellationToken cancelToken = default)
    {
        foreach (var createGroupCommand in _createGroupCommands)
            DoNestedCommand<GetOrAddNamedGroupCommand>(createGroupCommand, cancelToken);
    }

    #region ICommand

    /// <inheritdoc />
    public override Exception CanExecuteException => _executedCommand.CanExecuteException;

    /// <inheritdoc />
    public override string Description
    {
        get { return _executedCommand.Description; }
        set { _executedCommand.Description = value; }
    }
    protected override bool Undoable => _executedCommand.CanUndo;
    #endregion

    /// <summary>
    /// Only the executed command is recorded for scripting; the group commands are left out.
    /// </summary>
    public List<ICommandBase> CommandsToScriptRecord => new List<ICommandBase> { _executedCommand };
}
