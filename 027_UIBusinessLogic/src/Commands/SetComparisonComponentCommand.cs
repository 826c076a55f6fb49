/*
 * Turns the use of one vector component (X, Y or Z) on or off for a set of comparison toys, with
 * undo and redo, and blocks the change while any toy is locked. Do records in _changed only the
 * comparisons whose flag differs from NewValue, then applies the value. Undo writes the opposite
 * value and Redo writes NewValue again. Each write asks the comparison to update its output
 * against the building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Set a component for a bunch of features
    /// </summary>
    public class SetComparisonComponentCommand : CommandBase
    {
        /// <summary>
        /// This is recomputed on every read, so Do builds the exception once to test it and again
        /// to throw it.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                if (this.ComparisonToys.Any(t => t.Locked))
                {
                    return new CommandFailureException(
                        CommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }
        #region Properties

        public List<ComparisonToy> ComparisonToys { get; }

        public bool NewValue { get; }

        public NVector3.Component ComponentToSet { get; }

        #endregion Properties
        /// <summary>
        /// Only the comparisons that Do actually altered are kept here, and Undo and Redo act on
        /// this list alone.
        /// </summary>
        private readonly List<ComparisonToy> _changed = new();

        public SetComparisonComponentCommand(IFacade facade, List<ComparisonToy> comparisons, bool newValue,
            NVector3.Component component) : base(facade)
        {
            this.ComparisonToys = comparisons;
            this.NewValue = newValue;
            this.ComponentToSet = component;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (this.CanExecuteException != null)
            {
                throw this.CanExecuteException;
            }

            foreach (ComparisonToy alignment in this.ComparisonToys)
            {
                ComparisonSettings set = alignment.Settings;
                switch (this.ComponentToSet)
                {
                    case NVector3.Component.X:
                        // Example: NewValue true, component X, and three comparisons with UseX
                        // true, false, false. Only the last two are recorded.
                        if (set.UseX != this.NewValue)
                        {
                            this._changed.Add(alignment);
                        }

                        break;
                    case NVector3.Component.Y:
                        if (set.UseY != this.NewValue)
                        {
                            this._changed.Add(alignment);
                        }

                        break;
                    case NVector3.Component.Z:
                        if (set.UseZ != this.NewValue)
                        {
                            this._changed.Add(alignment);
                        }

                        break;
                    // Any other component value records nothing, so the command ends up not
                    // undoable.
                    default:
                        break;
                }
            }

            if (!this._changed.Any())
            {
                // When nothing would change, no value is written and undo is disabled.
                this.CanUndo = false;
                return;
            }

            this.SetComponentsToNewValue(false);
        }

        public override void Undo()
        {
            this.SetComponentsToNewValue(true);
        }

        public override void Redo()
        {
            this.SetComponentsToNewValue(false);
        }

        private void SetComponentsToNewValue(bool undoing)
        {
            // Writing the inverse on undo is correct because every recorded comparison had exactly
            // that inverse value before Do.
            bool newValue = undoing ? !this.NewValue : this.NewValue;
            foreach (ComparisonToy alignment in this._changed)
            {
                switch (this.ComponentToSet)
                {
                    case NVector3.Component.X:
                        alignment.Settings.UseX = newValue;
                        break;
                    case NVector3.Component.Y:
                        alignment.Settings.UseY = newValue;
                        break;
                    case NVector3.Component.Z:
                        alignment.Settings.UseZ = newValue;
                        break;
                    default:
                        break;
                }

                // The output is updated per comparison, right after its setting changes.
                alignment.UpdateOutput(this.Building);
            }
        }

        public override string Description
        {
            get => CommandStrings.ToggleComparisonComponent;
            set { }
        }
    }
}
