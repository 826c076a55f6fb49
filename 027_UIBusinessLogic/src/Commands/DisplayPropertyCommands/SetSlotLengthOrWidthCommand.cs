/*
 * Undoable command that sets the length or the width of a group of slots to one value. The
 * dictionary starts with the new value for every slot. Swap writes each stored value into its slot
 * and keeps the value it replaced, so Do, Undo and Redo all perform the same swap. For example, a
 * length of 10 set to 12 becomes 12 with 10 stored; Undo then writes 10 back and stores 12.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.DisplayPropertyCommands
{
    public class SetSlotLengthOrWidthCommand : CommandBase
    {
        private readonly Dictionary<SlotToy, double> _otherValues;

        public bool SetLength { get; }

        public SetSlotLengthOrWidthCommand(IFacade facade, List<SlotToy> slots, double newValue, bool setLength) : base(facade)
        {
            SetLength = setLength;
            // Every slot maps to the same new value; a slot listed twice makes ToDictionary throw.
            this._otherValues = slots.ToDictionary(s => s, s => newValue);
        }


        public override Exception CanExecuteException => _otherValues.Keys.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public override void Do(CancellationToken cancelToken = default)
        {
            // With no slots there is nothing to swap back, so undo is turned off.
            if (_otherValues.Count == 0)
            {
                CanUndo = false;
                return;
            }

            // All values are equal before the first swap, so the first one serves for every slot's
            // check.
            var firstKvp = _otherValues.First();
            var value = firstKvp.Value;
            foreach (var item in _otherValues)
            {
                var toy = item.Key;

                // A length must be at least the width, and a width at most the length. For a slot
                // of width 5, a new length of 4 fails before any slot is changed.
                if (SetLength && value < toy.SlotGeom.Width)
                {
                    throw new CommandFailureException(Strings.SlotLengthCannotBeShorterThanSlotWidth);
                }
                if (!SetLength && value > toy.SlotGeom.Length)
                {
                    throw new CommandFailureException(Strings.SlotWidthCannotBeLargerThanSlotLength);
                }
            }

            Swap();
        }

        public override void Undo() => Swap();

        public override void Redo() => Swap();

        private void Swap()
        {
            var toys = _otherValues.Keys.ToList();
            foreach (var toy in toys)
            {
                var oldValue = SetLength ? toy.SlotGeom.Length : toy.SlotGeom.Width;
                var newValue = _otherValues[toy];

                if (SetLength)
                {
                    toy.SlotGeom.Length = newValue;
                }
                else
                {
                    toy.SlotGeom.Width = newValue;
                }
                _otherValues[toy] = oldValue;
            }

            Building.ComputeEngine.MarkDirty(toys);
            RequestDirtSweep();
        }


        public override string Description { get => CommandStrings.SetSlotDimension; set { } }
    }
}
