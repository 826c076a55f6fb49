/*
 * Undoable command that sets the reverse-errors flag on a list of comparisons and recomputes the
 * output of each comparison it changes. Do records the original flag only for comparisons whose
 * flag actually changes, so Undo touches just those.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.DisplayPropertyCommands;

public class SetReverseErrorsOnComparisonCommand : CommandBase
{
    public override Exception CanExecuteException => Comparisons.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    /// <summary>
    /// Rebuilt on every Do. It holds only the comparisons Do changed, each keyed to its flag before
    /// the change.
    /// </summary>
    readonly Dictionary<ComparisonToy, bool> _originalSettings = [];

    public SetReverseErrorsOnComparisonCommand(IFacade facade, IEnumerable<ComparisonToy> comparisons, bool reverseErrors) : base(facade)
    {
        // Copied to a list so that later changes to the caller's sequence do not alter which
        // comparisons are affected.
        Comparisons = comparisons.ToList();
        ReverseErrors = reverseErrors;
    }

    public List<ComparisonToy> Comparisons { get; }
    public bool ReverseErrors { get; set; }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
        {
            throw CanExecuteException;
        }

        // Clearing first means a repeated Do records the state seen at that call, not a stale one.
        if (_originalSettings.Any())
        {
            _originalSettings.Clear();
        }

        foreach (var comparison in Comparisons)
        {
            var originalSetting = comparison.Settings.ReverseErrors;
            if (ReverseErrors != comparison.Settings.ReverseErrors)
            {
                _originalSettings.Add(comparison, originalSetting);
                comparison.Settings.ReverseErrors = ReverseErrors;
                comparison.UpdateOutput(Building, false);
            }
        }
    }

    public override void Undo()
    {
        // Empty when every comparison already had the requested flag, so there is nothing to
        // restore.
        if (!_originalSettings.Any())
        {
            return;
        }

        foreach (var originalSetting in _originalSettings)
        {
            var comparison = originalSetting.Key;
            comparison.Settings.ReverseErrors = originalSetting.Value;
            comparison.UpdateOutput(Building, false);
        }
    }

    public override string Description { get => CommandStrings.Set_Reverse_Errors_On_Comparison; set { } }
}
