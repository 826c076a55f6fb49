/*
 * Serves as the shared base for instrument prompts. It limits picking to whole objects that are
 * Instruments passing an optional filter. The first selection is turned into a command supplied by
 * the subclass, and that command runs to completion before the step returns.
 */
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public abstract class SelectInstrumentStepBase : SelectionStep
    {
        protected readonly Func<Instrument, bool> _optionalSelectableFilter;

        public SelectInstrumentStepBase(IFacade facade, Func<string> promptText, Func<Instrument, bool> optionalSelectableFilter = null)
            : base(facade, promptText)
        {
            _optionalSelectableFilter = optionalSelectableFilter;
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.Object;
            }
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Enter with nothing chosen returns a fresh copy of this step, so the prompt repeats
            // until an instrument is picked.
            return MakeCopy().Yield();

        }

        public abstract Func<Instrument, ICommandBase> GetCommandFromSelectedObjects { get; }

        protected override bool IsSelectable(Toy toy)
        {
            // A null filter accepts every Instrument. A non-null filter is only called after the
            // type test succeeds.
            return toy is Instrument i && (_optionalSelectableFilter?.Invoke(i) ?? true);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selected object is used, and the direct cast relies on IsSelectable
            // having admitted only Instruments.
            var instrument = (Instrument)((IToyViewModel)selectedObjects[0]).GetToy();
            GetCommandFromSelectedObjects(instrument).Run().Wait();
            return null;
        }
    }
}
