/*
 * Replaces one check's datum bucket with copies of the given primary and secondary datums, as a
 * chain of nested commands whose handles are kept for Undo. Do first strips material modifiers
 * from the bucket and caches the modifier it found. It then copies in the cubbies holding the
 * given datums and reapplies the cached modifier. When no datum is given, it also deletes the
 * contents of later datum slots. For composite checks it then turns off the lower-tier datum
 * option for this bucket's order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.Data.Framework;
using GARSALIA.Core;
using GARSALIA.GDT;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{

    internal class AddSingleGDTDatumCommand : CommandBase
    {
        public AddSingleGDTDatumCommand(IFacade facade, ICanBeDatum primaryReferenceDatum, ICanBeDatum secondaryReferenceDatum, PrescribedChild datumBucket, GDTCheckToy checkToy) : base(facade)
        {
            _datumBucket = datumBucket;

            PrimaryReferenceDatum = primaryReferenceDatum;
            CheckToy = checkToy;
            // The secondary reference is dropped whenever no primary reference is given.
            SecondaryReferenceDatum = PrimaryReferenceDatum == null ? null : secondaryReferenceDatum;
        }

        private ICanBeDatum PrimaryReferenceDatum { get; }
        public GDTCheckToy CheckToy { get; }
        public ICanBeDatum SecondaryReferenceDatum { get; }

        #region Overrides of CommandBase
        DeleteCommand _clearOtherDatums;

        private readonly PrescribedChild _datumBucket;

        /// <summary>
        /// Each read calls GetPrescribedChildOrAdd, so evaluating CanExecuteException or running Do
        /// may create the bucket on the check.
        /// </summary>
        private Cubby DatumBucket => CheckToy.GetPrescribedChildOrAdd(_datumBucket);
        private RemoveMaterialModifiersFromDatumBucketCommand _removeMatModsFromDatumBucket;
        private CopyCommand _replaceExistingDatums;
        private SetDatumsMaterialModifierCommand _setDatumsMatMod;
        private SetUseLowerTierDatumForCompositeChecksCommand _setLowerTierDatum;

        public override Exception CanExecuteException
        {
            get
            {
                if (DatumBucket == null)
                {

                    return new CommandFailureException(CommandStrings.Invalid_Inputs_);
                }
                if (!CheckToy.Locked)
                {
                    return null;
                }
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Runs first so that its CachedModifier captures the modifier on the existing datums
            // before the copy below replaces them.
            _removeMatModsFromDatumBucket = new RemoveMaterialModifiersFromDatumBucketCommand(Facade, _datumBucket, CheckToy.YieldList()) { BlockSweeps = true };
            DoNestedCommand(_removeMatModsFromDatumBucket, cancelToken);

            // Each datum contributes the first cubby holding it. Null entries, from absent datums
            // or datums that are not Toy, are dropped. A datum given as both primary and secondary
            // is copied once.
            var sourceCubbies = new List<Cubby>{(PrimaryReferenceDatum as Toy)?.GetFirstHolderOfMe(), (SecondaryReferenceDatum as Toy)?.GetFirstHolderOfMe()};
            sourceCubbies = sourceCubbies.Where(c => c != null).Distinct().ToList();

            // This runs even when sourceCubbies is empty, so Undo can call
            // _replaceExistingDatums.Undo without a null check.
            _replaceExistingDatums = new CopyCommand(Facade, sourceCubbies, DatumBucket.Data, true, -1) { BlockSweeps = true };
            DoNestedCommand(_replaceExistingDatums, cancelToken);

            GDTMatMod cachedModifier = _removeMatModsFromDatumBucket.CachedModifier;
            // GDTMatMod.None means the old datums had no modifier, so nothing is reapplied and
            // _setDatumsMatMod stays null for Undo.
            if (cachedModifier != GDTMatMod.None)
            {
                _setDatumsMatMod = new SetDatumsMaterialModifierCommand(Facade, cachedModifier, _datumBucket, CheckToy.YieldList())
                {
                    BlockSweeps = true
                };
                DoNestedCommand(_setDatumsMatMod, cancelToken);
            }

            // Clearing a slot also clears later slots. Clearing datumB removes the datumC and
            // datumBIntakeCycle contents, and clearing datumC removes the datumBIntakeCycle
            // contents.
            if (!sourceCubbies.Any())
            {
                var datas = new List<Toy>();
                if (_datumBucket == PrescribedChild.datumB)
                {
                    var datumC = CheckToy.GetPrescribedChild(PrescribedChild.datumC)?.Data;
                    var datumBIntakeCycle = CheckToy.GetPrescribedChild(PrescribedChild.datumBIntakeCycle)?.Data;
                    datas.Add(datumC);
                    datas.Add(datumBIntakeCycle);
                }
                if (_datumBucket == PrescribedChild.datumC)
                {
                    var datumBIntakeCycle = CheckToy.GetPrescribedChild(PrescribedChild.datumBIntakeCycle)?.Data;
                    datas.Add(datumBIntakeCycle);
                    datas = datas.Where(t => t != null).Distinct().ToList();
                }

                // Maps each remaining toy to its first holder cubby, dropping nulls and
                // duplicates. A DeleteCommand is created only if any holders remain.
                var datumHolders = datas.Where(t => t?.GetFirstHolderOfMe() != null).Select(t => t.GetFirstHolderOfMe()).Distinct().ToList();

                if (datumHolders.Any())
                {
                    _clearOtherDatums = new DeleteCommand(Facade, datumHolders)
                    {
                        BlockSweeps = true
                    };
                    DoNestedCommand(_clearOtherDatums, cancelToken);
                }
            }

            // Both references being null means the slot was cleared. A composite check then stops
            // using the lower-tier datum for the order that matches this bucket.
            if (PrimaryReferenceDatum == null && SecondaryReferenceDatum == null)
            {
                if (CheckToy is GDTCheckCompositeToy check)
                {
                    _setLowerTierDatum = new SetUseLowerTierDatumForCompositeChecksCommand(Facade,
                        check.YieldList(), false, _datumBucket.GetDatumOrderFromPrescribedChild());
                    DoNestedCommand(_setLowerTierDatum, cancelToken);
                }
            }
        }

        public override void Undo()
        {
            // Steps are reverted starting with the modifier reapply, then the copy and the
            // modifier strip. The optional delete and lower-tier steps are reverted last, each
            // only if Do created it.
            if (_setDatumsMatMod != null)
            {
                _setDatumsMatMod.Undo();
            }
            _replaceExistingDatums.Undo();
            if (_removeMatModsFromDatumBucket != null)
            {
                _removeMatModsFromDatumBucket.Undo();
            }
            if (_clearOtherDatums != null)
            {
                _clearOtherDatums.Undo();
            }

            if (_setLowerTierDatum != null)
            {
                _setLowerTierDatum.Undo();
            }
        }

        public override string Description { get; set; } = CommandStrings.Add_Datum_Reference;

        #endregion

    }
}
