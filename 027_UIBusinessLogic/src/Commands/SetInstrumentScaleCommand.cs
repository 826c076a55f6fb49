/*
 * Undoable command that gives every listed instrument one overall scale; the default of 1.0 resets
 * them. The constructor records each instrument's current scale. Do writes the new scale to every
 * instrument, and Undo writes each recorded scale back. Both request a dirt sweep afterwards.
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
    /// Replaces the overall scale of several instruments; the default of 1 resets them. Undo
    /// restores each instrument's own earlier scale.
    /// </summary>
    public class SetInstrumentScaleCommand : CommandBase
    {
        private readonly double _newScale;
        private readonly Dictionary<Instrument, double> _previousScales;

        public SetInstrumentScaleCommand(IFacade facade, IEnumerable<Instrument> instruments, double newScale = 1.0)
            : base(facade)
        {
            _newScale = newScale;
            // Distinct is needed because ToDictionary throws on a duplicate key. For example,
            // instruments A at 2 and B at 0.5 map to {A:2, B:0.5}.
            _previousScales = instruments.Distinct().ToDictionary(i => i, i => i.GetOverallInstrumentScale());
        }

        public override string Description { get; set; } = Strings.Set_Instrument_Scale;

        public override Exception CanExecuteException =>
            _previousScales.Keys.Any(i => i.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            _previousScales.Keys.ForEach(i => Building.SetInstrumentScale(i, _newScale));
            // This also runs when the instrument list is empty.
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Continuing the example, Do with the default scale sets A and B to 1. Undo then sets
            // A back to 2 and B back to 0.5.
            _previousScales.ForEach(p => Building.SetInstrumentScale(p.Key, p.Value));
            RequestDirtSweep();
        }
    }
}
