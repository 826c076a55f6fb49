/*
 * Base for play toys whose data is a single Instrument. It adds an instrument picker built from
 * the shared data prompt. Subclasses supply the text of the pick step.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;


using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur]
    public abstract class PlayToyWithSingleInstrumentViewModelBase<T> : PlayToyWithDataViewModel<T, Instrument>
        where T : PlayToyWithData<Instrument>
    {
        private ButtonValue? _selectDataForPlayToy;

        protected PlayToyWithSingleInstrumentViewModelBase(BlurSerializer s) : base(s)
        {
        }

        protected PlayToyWithSingleInstrumentViewModelBase(T toy, Interfaces.Data.IFacade facade) : base(toy, facade)
        {
        }

        /// <summary>
        /// Wrapped in a lambda for the prompt, so it is read each time the prompt starts, not when
        /// the button is created.
        /// </summary>
        protected abstract string PickInstrumentStepLabel { get; }

        /// <summary>
        /// Created on first read and cached through the null-coalescing assignment, so every later
        /// read returns the same button.
        /// </summary>
        [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, UI.BusinessLogic.Mapping.CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
        public ButtonValue? SelectDataForPlayToy => _selectDataForPlayToy ?? (_selectDataForPlayToy =
                GetDefaultPromptForData(() => Strings.Instrument, () => PickInstrumentStepLabel, () => PropertyStrings.Set_Instrument_for_Action));
    }
}
