/*
 * Sets or clears the datum label of a toy as one undoable step. A non-empty label is uppercased,
 * checked against the datum label format, written through a nested SetPropertyOrFieldCommand and
 * announced to the facade's WrappedDatumsMediator. An empty label also deletes each cubby that
 * places the toy inside a GD&T check's primary, secondary or tertiary datum bucket, shows a toast
 * with the count and withdraws the datum from the mediator. Undo reverses these steps in the
 * opposite order, and the mediator helpers read the already restored label to decide what to
 * restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetDatumLabelCommand : CommandBase
    {
        private readonly ICanBeDatum _toyWithDatum;
        private readonly string _newLabel;
        private SetPropertyOrFieldCommand _setDatumLabel;
        private DeleteCommand _deleteCommand;
        private InformMediatorBase _informMediator;

        public override Exception CanExecuteException
        {
            get
            {
                // The datum must also be a Toy, because the lock check, the view-model lookup and
                // the property write all go through Toy.
                var toy = _toyWithDatum as Toy;
               
                if (toy == null)
                    return new CommandFailureException(CommandStrings.Command_Failure);
                if (!toy.Locked)
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked); 
            }
        }

        public SetDatumLabelCommand(IFacade facade, ICanBeDatum toyWithDatum, string newLabel) : base(facade)
        {
            _toyWithDatum = toyWithDatum;
            // Uppercased once here, so validation and the unchanged-label comparison both see the
            // uppercased form.
            _newLabel = newLabel.ToUpper();
        }

        public ICanBeDatum ToyWithDatum { get { return _toyWithDatum; } }
        public string NewLabel { get { return _newLabel; } }

        /// <summary>
        /// Undoable only once Do has passed the unchanged-label shortcut and validation, which is
        /// when _setDatumLabel is created.
        /// </summary>
        protected override bool Undoable
        { get { return _setDatumLabel != null; } }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
                throw CanExecuteException;
            // Optimized out, no change 
            if (_toyWithDatum.DatumLabel == _newLabel)
            {
                // The shortcut applies only when the toy has a view model implementing
                // ICanBeDatumViewModel; otherwise the same label is written again through the full
                // path. LastResult false reports that nothing changed, and the view model's label
                // is refreshed instead.
                var maybeVM = Facade.ViewModelManager.ViewModelForToy(_toyWithDatum as Toy);
                var dlvm = maybeVM as UI.Interfaces.Data.ICanBeDatumViewModel;
                if (dlvm != null)
                {
                    LastResult = false;
                    dlvm.DatumLabel.ProcessorRefresh();
                    return;
                }
            }

            // Returns null for a valid label and a message otherwise. The check happens before any
            // change is made.
            string labelIsNotValidMessage = ValidDatumLabel(_newLabel);
            if (labelIsNotValidMessage != null)
                throw new CommandFailureException(labelIsNotValidMessage);

            _setDatumLabel = new SetPropertyOrFieldCommand(
                Facade, _toyWithDatum.Yield(), "DatumLabel", _newLabel, 
                ((Toy) _toyWithDatum).Yield().Cast<GARSALIA.Data.Framework.Thing>());
            DoNestedCommand(_setDatumLabel, cancelToken);

            // A whitespace-only label fails the format check above, so this branch is taken for an
            // empty label.
            if (string.IsNullOrWhiteSpace(_newLabel))
            {
                // Cubbies that place this toy in a check's datum bucket are deleted inside this
                // same command, so Undo restores them together with the label.
                var cubbiesToDelete = GetCubbiesWhereThisThingIsADatum((Toy) _toyWithDatum);
                if (cubbiesToDelete.Any())
                {
                    _deleteCommand = new DeleteCommand(Facade, cubbiesToDelete, DeletionMode.Default);
                    DoNestedCommand(_deleteCommand, cancelToken);

                    // Notify user
                    ShowDatumLabelDeletionToast(cubbiesToDelete.Count);
                }

                _informMediator = new InformMediatorRemove(Facade, _toyWithDatum);
            }
            else
            {
                _informMediator = new InformMediatorAdd(Facade, _toyWithDatum);
            }
            // Called directly rather than through DoNestedCommand; Undo calls its Undo explicitly.
            _informMediator.Do(cancelToken);
            RequestDirtSweep(); 
        }

        public override void Undo()
        {
            // Runs in the reverse order of Do: deletions are restored first, then the label, so
            // the mediator's Undo sees the old label.
            if (_deleteCommand != null)
                _deleteCommand.Undo();
            if (_setDatumLabel != null)
                _setDatumLabel.Undo();
            _informMediator.Undo();
            RequestDirtSweep();
        }

        public override string Description { get { return CommandStrings.Set_Datum_Label; }  set { } }

        /// <summary>
        /// Scans every GDTCheckToy under the building root, which requires the toy's building to be
        /// a MetrologyBuilding. For each cubby holding the toy and each check toy, the primary
        /// bucket is tried, then the secondary, then the tertiary, stopping at the first whose
        /// child cubbies contain the holder. A missing bucket counts as no match, and a holder
        /// matched by several check toys is added once per match.
        /// </summary>
        public static List<Cubby> GetCubbiesWhereThisThingIsADatum(Toy thingThatMightBeADatum)
        {
            var checkToys = ((MetrologyBuilding)thingThatMightBeADatum.GetBuilding()).Root.GetDescendentToysOfType<GDTCheckToy>();
            var holders = thingThatMightBeADatum.GetCubbiesWhoHoldMe();
            var cubs = new List<Cubby>();
            foreach (var holder in holders)
            {
                bool CheckAndAdd(Node someBucket)
                {
                    if (someBucket?.GetChildCubbies().Contains(holder) == true)
                    {
                        cubs.Add(holder);
                        return true;
                    }
                    return false;
                }
                foreach (var checkToy in checkToys)
                {
                    if (!CheckAndAdd(checkToy.GetDatumBucketPrimary()))
                        if (!CheckAndAdd(checkToy.GetDatumBucketSecondary()))
                            CheckAndAdd(checkToy.GetDatumBucketTertiary());
                }
            }
            return cubs;
        }

        /// <summary>
        /// In here, label means datum label
        /// </summary>
        /// <returns>Null if the label is valid</returns>
        public static Func<string, string> ValidDatumLabel
        {
            get
            {
                return (proposed) =>
                {
                    // The empty string is valid and means no datum. Otherwise the label must be
                    // one or two letters followed by up to two digits: A, AB and AB12 pass, while
                    // A123 and 1A fail.
                    if (proposed != string.Empty && !Regex.IsMatch(proposed, @"^[a-zA-Z]{1,2}[0-9]{0,2}$"))
                    {
                        return CommandStrings.DatumLabelInvalidFormatError;
                    }
                    return null;
                };
            }
        }

        public static void ShowDatumLabelDeletionToast(int datumsDeleted)
        {
            // A count of exactly 1 picks the singular title and message; any other count picks the
            // plural ones.
            ShowToastPayload showToast = new ShowToastPayload()
            {
                ToastTitle = datumsDeleted == 1 ? CommandStrings.DatumRemoved : CommandStrings.DatumsRemoved,
                ToastMessage = datumsDeleted == 1 ?
                    CommandStrings.DatumRemovedFromAGDTCheck : CommandStrings.DatumsRemovedFromAGDTCheck
            };
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(showToast);
        }
    }
    /// <summary>
    /// Keeps the facade's WrappedDatumsMediator in step with a datum's label. Do and Undo call the
    /// mediator directly.
    /// </summary>
    abstract class InformMediatorBase : CommandBase
    {
        protected readonly ICanBeDatum _datum;

        public InformMediatorBase(IFacade facade, ICanBeDatum datum) : base(facade)
        {
            _datum = datum;
        }

        public override string Description { get; set; }
    }

    class InformMediatorAdd : InformMediatorBase
    {

        public override Exception CanExecuteException
        {
            get { return null; }
        }

        public InformMediatorAdd(IFacade facade, ICanBeDatum datum) : base(facade, datum)
        {
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            Facade.WrappedDatumsMediator.AddOrSetAvailableDatum(_datum);
        }

        public override void Undo()
        {
            // Runs after the label has been undone, so the restored label decides. A blank label
            // means the datum had none before and is withdrawn; otherwise its entry is added or
            // updated.
            if (string.IsNullOrWhiteSpace(_datum.DatumLabel))
                Facade.WrappedDatumsMediator.RemoveAvailableDatum(_datum);
            else
                Facade.WrappedDatumsMediator.AddOrSetAvailableDatum(_datum);
        }
    }

    class InformMediatorRemove : InformMediatorBase
    {
        public override System.Exception CanExecuteException
        {
            get { return null; }
        }

        public InformMediatorRemove(IFacade facade, ICanBeDatum datum) : base(facade, datum)
        {
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            Facade.WrappedDatumsMediator.RemoveAvailableDatum(_datum);
        }

        public override void Undo()
        {
            // Restores the datum that Do withdrew; by this point SetDatumLabelCommand.Undo has
            // already put the old label back.
            Facade.WrappedDatumsMediator.AddOrSetAvailableDatum(_datum);
        }
    }
}
