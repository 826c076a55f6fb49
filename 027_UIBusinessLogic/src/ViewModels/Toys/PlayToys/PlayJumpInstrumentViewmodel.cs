/*
 * Jumps from a source instrument, held as DataToy, to a destination instrument stored on the toy.
 * Two buttons each open a one-step prompt. The chosen instrument is applied through
 * SetPlayJumpInstrumentCommand, which keeps the other end as it is. PromptSelectable filters the
 * candidates for both prompts. GetPlay packs both ends into a JumpInstrumentInstruction.
 */
using ICommand = UI.Interfaces.Commands.Base.ICommandBase;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Interfaces.Data;


namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayJumpInstrumentViewModel", 0)]
    public class PlayJumpInstrumentViewModel : PlayToyWithDataViewModel<PlayJumpInstrument, Instrument>
    {
        public PlayJumpInstrumentViewModel(PlayJumpInstrument toy, IFacade facade) : base(toy, facade)
        {
        }

        protected PlayJumpInstrumentViewModel(BlurSerializer s) : base(s)
        {

        }

        protected override ICommandBase GetPlay()
        {
            // The destination is read from the toy when the play is built, not cached.
            return new JumpInstrumentCommand(Facade, new JumpInstrumentInstruction(DataToy, Toy.GetDestinationInstrument()));
        }

        public PlayJumpInstrument PlayToy => Toy;

        #region selectFromInstrument
        
        private ButtonValue _selectFromInstrument;
        /// <summary>
        /// The caption shows the source's name, or Pick when no source is set.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
        public ButtonValue SelectFromInstrument => _selectFromInstrument ?? (_selectFromInstrument = new ButtonValue
                (() => PropertyStrings.From_Instrument, () => DataToy?.Name ?? Strings.Pick)
                {   
                    OnUserClicked = () =>
                    {
                        // The picked instrument becomes the source and the current destination is
                        // kept. The filter gets the destination as the other end and DataToy as
                        // the current one, so neither can be picked again.
                        SelectInstrumentCustomCommandStep promptSelectInstrument = new SelectInstrumentCustomCommandStep(Facade, instrument => new SetPlayJumpInstrumentCommand(Facade, instrument, Toy.GetDestinationInstrument(),Toy), toyVm => PromptSelectable(Facade, toyVm,Toy.GetDestinationInstrument(),DataToy),true);
                        Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade,
                            promptSelectInstrument.YieldList<IPromptStep>(),
                            () => Strings.Set_Instrument_Jump_Target));
                        
                        // The click itself returns no command; any change comes from the prompt it
                        // starts.
                        return null;
                    },
                    EnabledCheck = () => !Toy.Locked
                });

        #endregion
        #region SelectToInstrument

        private ButtonValue _selectToInstrument;
        /// <summary>
        /// The caption shows the destination's name, or New_Instrument when none is set.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 20)]
        public ButtonValue SelectToInstrument => _selectToInstrument ?? (_selectToInstrument = new ButtonValue
                (() => PropertyStrings.To_Instrument, () => Toy.GetDestinationInstrument()?.Name ?? PropertyStrings.New_Instrument)
                {   
                    OnUserClicked = () =>
                    {
                        // The picked instrument becomes the destination and DataToy stays the
                        // source. The button is enabled only once a source exists and the toy is
                        // unlocked.
                        SelectInstrumentCustomCommandStep promptSelectInstrument = new SelectInstrumentCustomCommandStep(Facade, instrument => new SetPlayJumpInstrumentCommand(Facade, DataToy, instrument, Toy), inst=>PromptSelectable(Facade,inst,DataToy,Toy.GetDestinationInstrument()));
                        
                        Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade,
                            promptSelectInstrument.YieldList<IPromptStep>(),
                            () => Strings.Set_Instrument_Jump_Target));
                        return null;
                    },
                    EnabledCheck = () => DataToy!=null&& !Toy.Locked
                });

        /// <summary>
        /// A candidate passes only if it is unlocked, is not a Separator, and differs from both
        /// instruments. When both view models are found, the other instrument must also not be a
        /// Separator, and both must share PluginId and InstId. For example, an unlocked
        /// non-separator with the same PluginId and InstId as the other end returns true; with a
        /// different InstId it returns false.
        /// </summary>
        public static bool PromptSelectable(IFacade facade, Instrument instrumentToCheck, Instrument otherInputInstrument, Instrument currentInputInstrument)
        {
            if (!instrumentToCheck.Locked
                && (facade.ViewModelManager.ViewModelForToy(instrumentToCheck) as InstrumentToyViewModel)?.Type !=
                GARSALIA.Instruments.PluginSupport.InstType.Separator)
                //not already chosen for the to field
                if (instrumentToCheck != otherInputInstrument
                    //not already chosen for the from field
                    && instrumentToCheck != currentInputInstrument)
                {
                    // If either view model is missing, the type and id checks are skipped and the
                    // candidate is accepted.
                    var otherInputInstrumentVm = otherInputInstrument.GetViewModel<InstrumentToyViewModel>(facade);
                    var instrumentToCheckInstrumentVm = instrumentToCheck.GetViewModel<InstrumentToyViewModel>(facade);
                    //valid viewmodels
                    if (otherInputInstrumentVm != null && instrumentToCheckInstrumentVm != null)
                    {
                        //neither may be a separator
                        if (otherInputInstrumentVm.Type == GARSALIA.Instruments.PluginSupport.InstType.Separator ||
                            instrumentToCheckInstrumentVm.Type ==
                            GARSALIA.Instruments.PluginSupport.InstType.Separator)
                            return false;

                        //is acceptable INST
                        if (instrumentToCheck.PluginId != otherInputInstrument.PluginId ||
                            instrumentToCheck.InstId != otherInputInstrument.InstId)
                            return false;
                    }

                    return true;
                }

            return false;
        }
        #endregion


    }
}
