/*
 * An undoable command that moves a set of clouds onto an instrument's transform and makes that
 * instrument their contributor. Do checks locks and the eligibility rule for each cloud. If no
 * instrument was given, it creates one with a nested AddInstrumentCommand. For each cloud it
 * records the old contributors and a copy of the old transform, then maps the cloud's data onto
 * the instrument transform. Undo and Redo both call SwapCloudData, which trades the recorded state
 * with the live state, so after each call the dictionaries hold what the next call restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Instruments;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;

namespace UI.BusinessLogic.Commands
{
    public class AssociateCloudsWithInstrumentCommand : CommandBase
    {
        private readonly HashSet<Cloud> _clouds;
        private Dictionary<Cloud, NScalingTransform> _oldTransforms;
        private Dictionary<Cloud, HashSet<INTransform>> _oldContributors;
        private AddInstrumentCommand _addInstCmd;
        private GARSALIA.Data.Metrology.Instrument _instrument;

        /// <summary>
        /// A cloud qualifies only when it is unlocked, is not a CloudWithInputs, and either has no
        /// points or is an imported cloud with no MyComputable. CanExecute requires every cloud in
        /// the set to pass.
        /// </summary>
        private static readonly Func<Cloud, bool> _canExecuteCondition = cld =>
        {
            if (cld.Locked)
                return false;

            if (cld is CloudWithInputs)
                return false;

            // there's no underlying point data, so we can be the owner
            if (cld.PointCount == 0)
                return true;

            if (cld.CloudType == CloudType.Imported &&
                cld.MyComputable == null)
                return true;

            return false;
        };

        /// <summary>
        /// Reports only locking, as an exception carrying a user-facing message; the other
        /// eligibility rules are checked separately through CanExecute.
        /// </summary>
        private static Exception InnerCanExecuteException(IEnumerable<Cloud> toys)
        {
            // can't execute if any of the clouds is locked
            if (toys.Any(t => t.Locked))
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

            return null;
        }

        #region Overrides of CommandBase
        public override Exception CanExecuteException => InnerCanExecuteException(_clouds);
        #endregion

        public AssociateCloudsWithInstrumentCommand(IFacade facade, HashSet<Cloud> clouds, GARSALIA.Data.Metrology.Instrument instrument) : base(facade)
        {
            _clouds = clouds;
            _instrument = instrument;
        }

        public static HashSet<Cloud> GetCandidateClouds(List<Toy> toys)
        {
            var candidates = new HashSet<Cloud>();
            foreach (var t in toys)
            {
                if (t is Cloud newToy)
                {
                    candidates.Add(newToy);
                }
            }
            return candidates;
        }

        /// <summary>
        /// All returns true for an empty set, so an empty candidate set counts as executable.
        /// </summary>
        public static bool CanExecute(HashSet<Cloud> candidates) => candidates.All(_canExecuteCondition);

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            var exception = CanExecuteException;
            if (exception != null)
                throw exception;

            // Clouds that are unlocked but ineligible make the command fail quietly (LastResult
            // false) instead of throwing.
            if (!CanExecute(_clouds))
            {
                LastResult = false;
                return;
            }

            // When no instrument was supplied, one is created through a nested command; a non-null
            // _addInstCmd then tells Undo and Redo to reverse and replay that creation.
            if (_instrument == null)
            {
                var p = new PluginAndInst(Guid.Empty, null);
                _addInstCmd = new AddInstrumentCommand(Facade, p);
                DoNestedCommand(_addInstCmd, cancelToken);
                _instrument = _addInstCmd.NewToy;
            }

            var instrumentTransform = _instrument.InstTrans;

            // Both dictionaries are rebuilt on every Do and keyed by cloud; _clouds is a HashSet,
            // so Add never meets a duplicate key here.
            _oldContributors = new Dictionary<Cloud, HashSet<INTransform>>();
            _oldTransforms = new Dictionary<Cloud, NScalingTransform>();

            foreach (var cld in _clouds)
            {
                var contributors = cld.GetDirectContributors();
                _oldContributors.Add(cld, contributors);
                // The copy is taken before the transform is overwritten, so SwapCloudData has the
                // original to restore.
                _oldTransforms.Add(cld, new NScalingTransform(cld.Transform));

                // The data is mapped while cld.Transform still holds the old value, and the
                // transform is assigned afterwards; SwapCloudData keeps the same order.
                cld.MapDataToNewTransform(instrumentTransform);

                cld.Transform = new NScalingTransform(instrumentTransform);
                cld.SetContributor(_instrument);
                Building.ComputeEngine.MarkDirty(cld);
            }

            // A single sweep covers every cloud marked dirty in the loop.
            RequestDirtSweep();
        }

        public override void Undo()
        {
            SwapCloudData();
            // Clouds are restored before the nested instrument creation is undone, and Redo
            // re-adds the instrument before swapping. Either way, no cloud refers to an instrument
            // that does not exist.
            _addInstCmd?.Undo();
            RequestDirtSweep();
        }

        public override void Redo()
        {
            _addInstCmd?.Redo();
            SwapCloudData();
            RequestDirtSweep();
        }

        private void SwapCloudData()
        {
            foreach (var cld in _clouds)
            {
                var tempOldContrib = _oldContributors[cld];
                // The live state is read before it is overwritten and becomes the stored state for
                // the next swap. This is what lets the same method serve both Undo and Redo.
                _oldContributors[cld] = cld.GetDirectContributors();

                var tempOldTransform = _oldTransforms[cld];
                _oldTransforms[cld] = cld.Transform.ToScalingTransform();

                cld.MapDataToNewTransform(tempOldTransform);

                cld.Transform = tempOldTransform;
                cld.SetContributors(tempOldContrib);
                Building.ComputeEngine.MarkDirty(cld);
            }
        }

        #region Overrides of CommandBase

        /// <summary>
        /// The description is fixed, and the setter discards any value.
        /// </summary>
        public override string Description
        {
            get => CommandStrings.Associate_Instrument_with_Cloud;
            set { }
        }
        
        #endregion

    }
}
