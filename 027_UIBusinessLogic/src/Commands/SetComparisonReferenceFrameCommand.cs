/*
 * Moves a set of comparison toys onto a new frame of reference, with undo and redo, and blocks the
 * move while any of them is locked. A single map from each comparison to the frame it should get
 * next drives all three operations. Do first drops the comparisons already on the new frame.
 * SwapReferenceFrames then exchanges each comparison's current frame with the stored one, updates
 * its output, and requests one dirt sweep after the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.GraphicsPanes;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// SetComparisonReferenceFrameCommand
    /// Undo - undo FrameOfReference change
    /// Redo - redo FrameOfReference change
    /// </summary>
    public class SetComparisonReferenceFrameCommand : CommandBase
    {
        public override Exception CanExecuteException
        {
            get 
            {
                if (this.Comparisons.Any(t => t.Locked))
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked
                    );
                }

                return null;
            }
        }
        #region Properties

        /// <summary>
        /// Before the first swap, every value is the new frame. After each swap, a value holds the
        /// frame that comparison had before, ready for the next swap.
        /// </summary>
        private readonly Dictionary<ComparisonToy, FrameToy> _otherReferenceFrames;

        /// <summary>
        /// This is derived from the map, so after Do it lists only the comparisons that actually
        /// changed.
        /// </summary>
        public List<ComparisonToy> Comparisons => this._otherReferenceFrames.Keys.ToList();

        public FrameToy NewReferenceFrame { get; }

        public override sealed string Description { get; set; } =
            CommandStrings.SelectComparisonReferenceFrameForComponents;

        #endregion Properties

        public SetComparisonReferenceFrameCommand(IFacade facade, List<ComparisonToy> comparisons,
            FrameToy newRefFrame) : base(facade)
        {
            // ToDictionary throws if the same comparison is given twice.
            this._otherReferenceFrames = comparisons.ToDictionary(c => c, _ => newRefFrame);
            this.NewReferenceFrame = newRefFrame;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (this.CanExecuteException != null)
            {
                throw this.CanExecuteException;
            }

            // The keys are copied so entries can be removed while looping.
            var removeComparisons = this._otherReferenceFrames.Keys.ToList();
            foreach (ComparisonToy comparison in removeComparisons)
            {
                // Comparisons already on the target frame are dropped, so Undo never moves them.
                if (comparison.GetFrameOfReference() == this.NewReferenceFrame)
                {
                    this._otherReferenceFrames.Remove(comparison);
                }
            }

            if (!this._otherReferenceFrames.Any())
            {
                this.CanUndo = false;
                return;
            }

            this.SwapReferenceFrames();
        }

        public override void Undo()
        {
            this.SwapReferenceFrames();
        }

        public override void Redo()
        {
            this.SwapReferenceFrames();
        }

        private void SwapReferenceFrames()
        {
            // A copy of the keys is iterated because values are rewritten inside the loop.
            foreach (ComparisonToy comparison in this._otherReferenceFrames.Keys.ToList())
            {
                FrameToy newFrameToy = this._otherReferenceFrames[comparison];
                FrameToy currentFrameToy = comparison.GetFrameOfReference();
                comparison.SetFrameOfReference(newFrameToy);
                this._otherReferenceFrames[comparison] = currentFrameToy;
                comparison.UpdateOutput(this.Building);
            }

            // The dirt sweep is requested once, after all comparisons have been swapped.
            this.RequestDirtSweep();
        }
    }
}
