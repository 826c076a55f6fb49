/*
 * Provides the steps that pick instruments. SelectInstrumentStep writes the chosen instrument into
 * a ToyHolder through a SetPropertyOrFieldCommand, and skips input when the filter leaves exactly
 * one instrument in the building. SelectInstrumentCustomCommandStep runs a command built by the
 * caller instead, and can treat Enter with no selection as choosing none.
 * SelectInstrumentForAlignmentStep assigns one or more instruments to an alignment, and uses every
 * instrument in the building when the prompt is confirmed empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public class SelectInstrumentStep : SelectInstrumentStepBase
    {
        private readonly ToyHolder<Instrument> _instrumentHolder;

        public SelectInstrumentStep(IFacade facade, ToyHolder<Instrument> instrumentHolder, Func<Instrument, bool> optionalSelectableFilter = null) : base(facade, () => PromptingStrings.Choose_an_instrument_, optionalSelectableFilter)
        {
            _instrumentHolder = instrumentHolder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectInstrumentStep(Facade, _instrumentHolder, _optionalSelectableFilter);
        }

        protected override void OnBegin()
        {
            // Instruments are gathered from the whole building, and a null filter keeps all of
            // them.
            var options = Facade.Building.DataNode.GetDescendentToysOfType<Instrument>().Where(i => _optionalSelectableFilter?.Invoke(i) ?? true).ToList();
            // With exactly one candidate, the holder is set directly rather than through the
            // command, and the step completes without asking. With zero or several candidates, the
            // user is prompted.
            if (options.Count == 1)
            {
                _instrumentHolder.Toy = options[0];
                RequiresInput = false;
                StepComplete(null);
            }
        }

        public override Func<Instrument, ICommandBase> GetCommandFromSelectedObjects
        {
            get
            {
                return instrument =>
                {
                    // The property is named with nameof, so the command keeps targeting the
                    // holder's Toy property if it is renamed.
                    return new SetPropertyOrFieldCommand(Facade, _instrumentHolder, nameof(_instrumentHolder.Toy), instrument, null);
                };
            }
        }

    }

    public class SelectInstrumentCustomCommandStep : SelectInstrumentStepBase
    {
        /// <summary>
        /// When false, Enter with nothing selected runs the command with a null instrument instead
        /// of prompting again.
        /// </summary>
        private readonly bool _forceSelection;

        public SelectInstrumentCustomCommandStep(IFacade facade, Func<Instrument, ICommandBase> getCommandFromSelectedObjects, Func<Instrument, bool> optionalSelectableFilter = null, bool forceSelection = true) :
            base(facade, () => forceSelection ? PromptingStrings.Choose_an_instrument_ : PromptingStrings.Choose_an_instrument__Enter_for_None_, optionalSelectableFilter)
        {
            _forceSelection = forceSelection;
            // The caller's factory is stored as the property that the base OnSelected invokes with
            // the picked instrument.
            GetCommandFromSelectedObjects = getCommandFromSelectedObjects;
        }

        public override Func<Instrument, ICommandBase> GetCommandFromSelectedObjects { get; }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            if (!_forceSelection)
            {
                // The factory receives null here, so any factory used with forceSelection set to
                // false must accept a null instrument.
                GetCommandFromSelectedObjects(null).Run().Wait();
            }
            // With forced selection, the base behaviour offers a fresh copy of this step again.
            // Otherwise the step ends.
            return _forceSelection ? base.PromptConfirmedWithNoSelection() : null;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectInstrumentCustomCommandStep(Facade, GetCommandFromSelectedObjects, _optionalSelectableFilter, _forceSelection);
        }

        /// <summary>
        /// Picks the instrument directly when exactly one is present; otherwise adds a SelectInstrumentCustomCommandStep to promptSteps so the user can choose one.
        /// </summary>
        public static void AutoPickInstrumentIfApplicable(IFacade facade, ToyHolder<Instrument> instHolder, List<IPromptStep> promptSteps)
        {
            // No filter is applied here. With zero or several instruments, a prompt is queued
            // whose Enter-for-none choice sets the holder's Toy to null.
            var doInsts = facade.Building.DataNode.GetDescendentToysOfType<Instrument>().ToList();
            if (doInsts.Count == 1)
            {
                instHolder.Toy = doInsts[0];
            }
            else
            {
                //Otherwise we'll have to ask the user.
                promptSteps.Add(new SelectInstrumentCustomCommandStep(facade,
                    inst => new GenericCommand(facade)
                    {
                        OnDo = async () =>
                        {
                            // The async lambda contains no awaits, so the assignment happens
                            // synchronously when the command runs.
                            instHolder.Toy = inst;
                        }
                    }, forceSelection: false));
            }
        }
    }



    public class SelectInstrumentForAlignmentStep : SelectionStep
    {
        private readonly AlignmentHolder _alignmentHolder;

        public SelectInstrumentForAlignmentStep(IFacade facade, AlignmentHolder alignmentHolder) :
            base(facade, () => PromptingStrings.Alignment_Instrument_Prompt)
        {
            _alignmentHolder = alignmentHolder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectInstrumentForAlignmentStep(Facade, _alignmentHolder);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }

        public override bool AllowMultipleSelection { get { return true; } }

        protected override bool OverridePromptTextForEnter => true;

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Confirming with nothing selected assigns every instrument in the building to the
            // alignment.
            var descendentInstruments = Facade.Building.DataNode.GetDescendentToysOfType<Instrument>();
            var command = new SetInstrumentForAlignmentCommand(Facade, _alignmentHolder.Alignment, descendentInstruments);
            command.Run().Wait();
            return null;
        }

        protected override bool IsSelectable(Toy toy)
        {
            // When the alignment is null, the ?. yields null, which is not true, so instruments
            // remain selectable.
            return toy is Instrument && ((Toy)_alignmentHolder.Alignment)?.Locked != true;
        }

        protected override void OnBegin()
        {
            var validInstruments = Facade.Building.DataNode.GetDescendentToysOfType<Instrument>();
            // A lone instrument is assigned at once and the step finishes without input. Unlike
            // SelectInstrumentStep, no filter is applied here.
            if (validInstruments.Count == 1)
            {
                var command = new SetInstrumentForAlignmentCommand(Facade, _alignmentHolder.Alignment, validInstruments);
                command.Run().Wait();
                RequiresInput = false;
                StepComplete(null);
            }
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only IInstrumentToyViewModel selections contribute, other objects are dropped, and
            // all chosen instruments go to one command.
            var instruments = selectedObjects.OfType<IInstrumentToyViewModel>().Select(itvm => itvm.Toy).ToList();
            var command = new SetInstrumentForAlignmentCommand(Facade, _alignmentHolder.Alignment, instruments);
            command.Run().Wait();
            return null;
        }
    }
}
