/*
 * Changes the desired projection mode of a set of comparisons and rebuilds their outputs. Do keeps
 * only the comparisons whose projection mode differs from the new one, with their old mode. It
 * then drops the input list, so later lock checks fall back to the recorded comparisons.
 * SwapModes, shared by Do, Undo and Redo, deletes the holders of the comparisons' current outputs
 * with a delete command, writes the new or old mode, and rebuilds outputs only on the first pass.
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
    public class SetComparisonDesiredProjectionModeCommand : CommandBase
    {
        #region Constructor

        public SetComparisonDesiredProjectionModeCommand(IFacade facade,
            IEnumerable<ComparisonToy> comparisons, 
            ProjectionMode newMode) : base(facade)
        {
            Comparisons = comparisons.ToList();
            NewMode = newMode;
        }
        #endregion

        #region Overrides

        public override Exception CanExecuteException
        {
            get
            {
                // Only comparisons that really change are checked; before Do fills the map they are
                // taken from the input list.
                var changing = Comparisons?.Where(c => c.Settings.DesiredProjectionMode != NewMode) ?? _originalSettings.Keys;
                if (!changing.Any(t => t.Locked))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        #endregion

        public List<ComparisonToy> Comparisons { get; private set; }

        /// <summary>
        /// Holds each changed comparison with its mode before Do. When nothing changed it stays
        /// empty, and SwapModes then only sweeps and requests a dirt sweep.
        /// </summary>
        private readonly Dictionary<ComparisonToy, ProjectionMode> _originalSettings = new Dictionary<ComparisonToy, ProjectionMode>();

        public ProjectionMode NewMode { get; }

        #region Delegated Commands

        private DeleteCommand _deleteCommand;

        #endregion
        #region Implementation       

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            foreach (var comp in Comparisons)
            {
                var mode = comp.Settings.DesiredProjectionMode;
                if (mode != NewMode)
                {
                    _originalSettings.Add(comp, mode);
                }
            }

            // From here on Comparisons is null, and CanExecuteException relies on that to switch
            // to the recorded comparisons.
            Comparisons = null;

            SwapModes(toNewMode:true, cancelToken: cancelToken);
        }

        public override void Undo()
        {
            SwapModes(toNewMode: false);
        }

        public override void Redo()
        {
            SwapModes(toNewMode: true);
        }

        private void SwapModes(bool toNewMode, CancellationToken cancelToken = new CancellationToken())
        {
            Facade.DemandSweep();
            var cubbysOfOutputsOfComparisons = _originalSettings.Keys.Select(c => c.GetOutputToy()?.GetFirstHolderOfMe()).Where(c=>c is not null).ToList();
            // True only when an earlier delete was undone, which happens on every Undo and Redo
            // but never on the first Do.
            var needRedoLater = false;
            if (_deleteCommand is not null)
            {
                _deleteCommand.Undo();
                needRedoLater = true;
                _deleteCommand = null;
            }

            if (cubbysOfOutputsOfComparisons.Any()) //if not, do nothing
            {
                _deleteCommand = new DeleteCommand(Facade, cubbysOfOutputsOfComparisons, DeletionMode.DeleteAll);
                // The delete command is run directly rather than through DoNestedCommand, with
                // cancelToken handed straight to it.
                _deleteCommand.Do(cancelToken);
            }

            foreach (var kvp in _originalSettings)
            {
                var ct = kvp.Key;
                var oldMode = kvp.Value;
                var newP = toNewMode ? NewMode : oldMode;
                ct.Settings.DesiredProjectionMode = newP;

                // Outputs are rebuilt only on the first Do, and only for comparisons whose
                // DesiredOutput is not None. On Undo and Redo the modes change without
                // UpdateOutput.
                if (needRedoLater==false && ct.Settings.DesiredOutput is not ComparisonSettings.OutputMode.None)
                {
                    ct.UpdateOutput(Building);
                }
            }

            RequestDirtSweep();
        }

        #endregion

        public override string Description
        {
            get => String.Format(Strings.Set__0_, Strings.Projection_Mode);
            set
            {
            }
        }
    }
}
