/*
 * Saves a snapshot transform for every instrument of each given alignment, and keeps each
 * alignment's previously saved snapshot so the change can be reverted. Do records the old snapshot
 * before writing new ones. If at least one instrument was saved, it then publishes a success toast
 * through the shared event aggregator and reports each alignment as updated to the building. Undo
 * writes the recorded snapshots back, clears them and reports the alignments updated again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SaveAlignmentSnapshotCommand : CommandBase
    {
        #region Properties

        public List<Alignment> Alignments { get; private set; }

        #endregion

        public SaveAlignmentSnapshotCommand(IFacade facade, List<Alignment> alignments) : base(facade)
        {
            this.Alignments = alignments;
        }

        public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (!this.Alignments.HasElements())
            {
                return;
            }
            
            bool showToast = false;
            foreach (Alignment alignment in this.Alignments)
            {
                // The map is created on the first alignment. The old snapshot is read before any
                // new transform is saved, so Undo gets back the state from before this Do.
                _prevSnapshots ??= [];
                _prevSnapshots[alignment] = alignment.GetSavedSnapshot();

                HashSet<Instrument> instruments = alignment.GetInstruments();
                if (instruments.HasElements())
                {
                    foreach (Instrument instrument in instruments)
                    {
                        alignment.SaveSnapshotTransformForInstrument(instrument);
                        showToast = true;
                    }
                }
            }

            // Alignments without instruments still have their old snapshot recorded. The toast and
            // the update notifications only fire when at least one instrument transform was
            // actually saved.
            if (showToast)
            {
                var toast = new ShowToastPayload(CommandStrings.SavedAlignmentSnapshot, ToastSeverity.Success);
                GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
                this.Alignments.ForEach(Building.OnToyUpdate);
            }
        }

        public override void Undo()
        {
            if (!_prevSnapshots.HasElements())
            {
                return;
            }

            foreach (var (alignment, prevInstrumentSnapshot) in _prevSnapshots)
            {
                alignment.SetSavedSnapshot(prevInstrumentSnapshot);
            }
            // Clearing the record makes a second Undo return early at the guard above.
            _prevSnapshots = null;
            this.Alignments.ForEach(Building.OnToyUpdate);
        }

        public override string Description { get => CommandStrings.SaveSnapshot; set { } }
        
        /// <summary>
        /// Keyed by alignment; each value is that alignment's instrument-to-transform snapshot as
        /// it was before Do ran.
        /// </summary>
        private Dictionary<Alignment, Dictionary<Instrument, NTransform>> _prevSnapshots;
    }
}
