/*
 * Records each distinct alignment's VaryScale flag when the command is built. Do writes the new
 * flag to each alignment and Undo writes the recorded flag back; both post every toy change and
 * then request one dirt sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets whether the alignments may vary the instrument scale while fitting; undo restores each
    /// alignment's own earlier flag.
    /// </summary>
    public class SetAllowScaleToVaryCommand : CommandBase
    {
        private readonly bool _newValue;
        private readonly Dictionary<Alignment, bool> _previousValues;

        public SetAllowScaleToVaryCommand(IFacade facade, IEnumerable<Alignment> alignments, bool newValue)
            : base(facade)
        {
            _newValue = newValue;
            // Distinct stops repeated alignments from making ToDictionary throw. Undo restores the
            // flags read here, not the flags present at Do time.
            _previousValues = alignments.Distinct().ToDictionary(a => a, a => a.Behavior.Settings.VaryScale);
        }

        public override string Description { get; set; } = CommandStrings.Set_Vary_Scale;

        /// <summary>
        /// Any locked alignment blocks the command, and Do throws this exception before changing
        /// any alignment.
        /// </summary>
        public override Exception CanExecuteException =>
            _previousValues.Keys.Any(a => a.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        private void SetValue(Alignment alignment, bool value)
        {
            alignment.Behavior.Settings.VaryScale = value;
            PostChangesToToy(alignment, false);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            _previousValues.Keys.ForEach(a => SetValue(a, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Each alignment gets back its own recorded flag, so alignments that started with
            // different flags keep their difference.
            _previousValues.ForEach(p => SetValue(p.Key, p.Value));
            RequestDirtSweep();
        }
    }
}
