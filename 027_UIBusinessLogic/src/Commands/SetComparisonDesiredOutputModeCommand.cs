/*
 * Changes the desired output mode of a set of comparisons and deletes the holders of their current
 * outputs. Do records only the comparisons whose mode differs from the new one, together with
 * their old mode, and notes which ones had not yet been set by the user. After that, the
 * Comparisons property reports the recorded comparisons. SwapModes, shared by Do, Undo and Redo,
 * removes output holders through a nested delete command, sets each recorded comparison to the new
 * or old mode and rebuilds its output. Undo also clears the set-by-user flag on comparisons this
 * command set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using static GARSALIA.Data.Metrology.ComparisonSettings;

namespace UI.BusinessLogic.Commands
{
    public class SetComparisonDesiredOutputModeCommand : CommandBase
    {

        #region Constructor

        public SetComparisonDesiredOutputModeCommand(IFacade facade,
            IEnumerable<ComparisonToy> comparisons, 
            OutputMode newMode) : base(facade)
        {
            Comparisons = comparisons.ToList();
            NewMode = newMode;
        }
        #endregion

        #region Overrides

        public override Exception CanExecuteException {
            get
            {
                // Only comparisons whose mode actually changes are checked; before Do runs these
                // are the input comparisons whose mode differs from the new mode.
                if (!Comparisons.Any(t => t.Locked && (_originalSettings.ContainsKey(t) || t.Settings.DesiredOutput != NewMode)))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        #endregion
        #region Delegated Commands

        private DeleteCommand _deleteCommand;

        #endregion

        /// <summary>
        /// Returns the recorded comparisons once Do has found any, otherwise the input list. Do
        /// clears the input list only in that case, so the property has a value either way.
        /// </summary>
        public List<ComparisonToy> Comparisons
        {
            get => _originalSettings.Any() ? _originalSettings.Keys.ToList() : _comparisonToys;
            private set => _comparisonToys = value;
        }

        public OutputMode NewMode { get; }

        private List<ComparisonToy> _comparisonToys;
        private readonly Dictionary<ComparisonToy, OutputMode> _originalSettings = new Dictionary<ComparisonToy, OutputMode>();
        /// <summary>
        /// Holds the comparisons whose DesiredOutputSetByUser was false before Do. SwapModes always
        /// sets the flag to true, so Undo needs this set to restore false.
        /// </summary>
        private readonly HashSet<ComparisonToy> _firstChangesByUser = new HashSet<ComparisonToy>();

        #region Implementation

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // Example: A in mode X and B in mode Y, with NewMode Y, records only A with X.
            // SwapModes then leaves B untouched.
            foreach (var comp in _comparisonToys)
            {
                var mode = comp.Settings.DesiredOutput;
                if (mode != NewMode)
                {
                    _originalSettings.Add(comp, mode);
                    if(!comp.Settings.DesiredOutputSetByUser)
                    {
                        _firstChangesByUser.Add(comp);
                    }
                }
            }

            if (_originalSettings.Any())
            {
                _comparisonToys = null;
            }

            SwapModes(toNewMode:true, cancelToken: cancelToken);
        }

        public override void Undo()
        {
            SwapModes(toNewMode: false);
            foreach (var comparisonToy in _firstChangesByUser)
            {
                comparisonToy.Settings.DesiredOutputSetByUser = false;
            }
        }

        public override void Redo()
        {
            SwapModes(toNewMode: true);
        }

        private void SwapModes(bool toNewMode, CancellationToken cancelToken=new CancellationToken())
        {
            Facade.DemandSweep();
            var cubbysOfOutputsOfComparisons =
                _originalSettings.Keys.Select(comparison => comparison.GetOutputToy()?.GetFirstHolderOfMe())
                    .Where(cub => cub is not null)
                    .ToList();

            // On Undo or Redo, the delete from the previous swap is undone first, which restores
            // the removed holders before a fresh delete is built.
            if (_deleteCommand is not null)
            {
                _deleteCommand.Undo();
                _deleteCommand = null;
            }

            //First delete those things which need delete 

            if (cubbysOfOutputsOfComparisons.Any()) //if not, do nothing
            {
                _deleteCommand = new DeleteCommand(Facade, cubbysOfOutputsOfComparisons, DeletionMode.DeleteAll);
                DoNestedCommand(_deleteCommand, cancelToken);
            }

            foreach (var kvp in _originalSettings)
            {
                var ct = kvp.Key;
                var oldMode = kvp.Value;
                var newS = toNewMode ? NewMode : oldMode;
                ct.Settings.DesiredOutput = newS;
                // Set on both Undo and Redo. Undo then corrects it for the comparisons in
                // _firstChangesByUser.
                ct.Settings.DesiredOutputSetByUser = true;
                ct.UpdateOutput(Building);
            }

            

            RequestDirtSweep();
        }

        #endregion

        public override string Description
        {
            // Fixed text; the setter discards any assignment.
            get => String.Format(Strings.Set__0_, CommandStrings.Comparison_Output);
            set
            {
            }
        }
    }
}
