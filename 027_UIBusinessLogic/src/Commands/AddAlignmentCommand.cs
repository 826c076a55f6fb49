/*
 * Adds an alignment for an instrument as a single undoable command, with the chosen alignment
 * behavior setting its name and any extra parts. Do first saves a copy of the instrument
 * transform. It then creates the alignment through Building, plus an input frame wizard for
 * frame-to-frame behavior, and registers each new cubby with AddToUndo. When Building lists no
 * alignments for the instrument, Do also activates the new one through a nested command. Undo
 * reverses the base work and puts the saved transform back if the instrument is left with no
 * alignments.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using Alignment = GARSALIA.Data.Metrology.Alignment;

namespace UI.BusinessLogic.Commands
{
    public class AddAlignmentCommand : CommandWithToyResult<Alignment>, IRepeatableCommand, IBlockSweeps, ICreateFeatureThatMightNeedToBeGrouped
    {
        /// <summary>
        /// Saved in Do before the alignment is added and read by Undo. It stays null when there is
        /// no instrument or no behavior.
        /// </summary>
        private NScalingTransform _instrumentTransformBeforeAlignmentAdded;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("AddAlignmentCommand");

        /// <summary>
        /// A null instrument counts as unlocked through the ?? false.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                if (AlignInstrument?.Locked ?? false)
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                return null;
            }
        }

        public AddAlignmentCommand(IFacade facade, Instrument instrument, AlignmentBehavior alignBehavior) : base(facade)
        {
            AlignInstrument = instrument;
            AlignmentBehavior = alignBehavior;
        }

        public Instrument AlignInstrument { get; }
        public Alignment AlignmentToy { get; private set; }
        public AlignmentBehavior AlignmentBehavior { get; }

        /// <summary>
        /// The setter discards any value, so the text always comes from the behavior's descriptive
        /// name.
        /// </summary>
        public override string Description { get => string.Format(Strings.Add__0_, AlignmentBehavior.DescriptiveName); set { } }

        public override void Do(CancellationToken cancelToken = default)
        {
            // Checked again here so that a direct call to Do still fails on a locked instrument.
            if (CanExecuteException != null) { throw CanExecuteException; }
            // With no behavior nothing is created and LastResult reports failure, but a dirt sweep
            // is still requested below.
            if (AlignmentBehavior == null)
            {
                LastResult = false;
            }
            else
            {
                // Taken before AddNewAlignment runs, so Undo can return the instrument to its
                // earlier transform.
                _instrumentTransformBeforeAlignmentAdded = AlignInstrument?.InstTrans.MakeCopy();
                Cubby cub = AddNewAlignment(cancelToken);
                AlignmentToy = cub.GetToy() as Alignment;
                // Running activation as a nested command ties it to this command. It runs only
                // when Building reports no alignments for the instrument.
                if (AlignInstrument != null && !Building.GetAlignmentsForInstrument(AlignInstrument).Any())
                {
                    var cmd = new SetAlignmentActiveCommand(Facade, AlignmentToy);
                    DoNestedCommand(cmd, cancelToken);
                }
            }

            RequestDirtSweep();
        }

        public override void Undo()
        {
            base.Undo();
            // Restores only when a transform was saved and, after base.Undo, the instrument has no
            // alignments left.
            if (_instrumentTransformBeforeAlignmentAdded != null && !Building.GetAlignmentsForInstrument(AlignInstrument).Any())
            {
                logger.Debug("Restoring instrument transform to transform before alignment was added.");
                // SetInstrumentTransforms takes parallel lists, so the single instrument and its
                // transform are each wrapped with YieldList.
                Building.SetInstrumentTransforms(AlignInstrument.YieldList(), _instrumentTransformBeforeAlignmentAdded.YieldList());
            }
            RequestDirtSweep();
        }

        private Cubby AddNewAlignment(CancellationToken cancelToken)
        {
            var alignmentBehaviorTypeName = AlignmentBehavior.GetType().Name;
            // The key is derived from the behavior's runtime type name. Analytics may be null,
            // which gives a null key.
            var key = Analytics?.GetAlignmentAnalyticsKey(alignmentBehaviorTypeName);
            SignalAnalytics(key);
            // The default name is the behavior's descriptive name with "1" appended.
            Cubby alignmentCubby = Building.AddAlignment(AlignmentBehavior.DescriptiveName + "1", AlignInstrument, AlignmentBehavior);
            AddToUndo(alignmentCubby, cancelToken);
            Alignment alignment = (Alignment)alignmentCubby.GetToy();
            // For frame-to-frame behavior, the wizard construction feeds the alignment's actual
            // input bucket and is also recorded for undo.
            if (AlignmentBehavior is AlignmentFrameToFrame)
            {
                //add an input frame wizard
                Cubby frameWizard = Building.AddConstruction(alignment.GetActualInputBucket(), Strings.Frame, new FrameWizardBehavior());
                AddToUndo(frameWizard, cancelToken);
            }
            return alignmentCubby;
        }

        public GroupNodeName GroupType => GroupNodeName.WidgetsAndModelling;
    }
}
