/*
 * Configures and runs a play toy that starts or stops the level readout of one target instrument.
 * The chosen action lives in _startOrStop, which is serialized after the base state and edited
 * through a lazily built selection whose change command writes that field back. When played,
 * GetPlay looks up the instrument's view model for the toy's data and refuses instruments that
 * cannot measure level. It then makes the start or close request directly, without returning a
 * command.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayToggleLevelReadoutViewModel", 0)]
    public class PlayToggleLevelReadoutViewModel : PlayToyWithSingleInstrumentViewModelBase<PlayToggleLevelReadout>
    {
        private StartOrStopOption _startOrStop;
        private SelectableValue<StartOrStopOption> _startOrStopDisplay;

        public PlayToggleLevelReadoutViewModel(PlayToggleLevelReadout toy, IFacade facade)
            : base(toy, facade)
        {
        }

        protected PlayToggleLevelReadoutViewModel(BlurSerializer s) : base(s)
        {
            // Read as an int and cast back, right after the base state, matching the order in
            // which Serialize writes it.
            _startOrStop = (StartOrStopOption)s.ReadInt();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_startOrStop);
        }

        protected override ICommandBase GetPlay()
        {
            // The cast requires the view model found for the toy's data to be an
            // InstrumentToyViewModel.
            var target = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Toy.GetData());

            if (!target.LiveInstrumentVM.LiveInstrument.CanMeasureLevel)
            {
                throw new InvalidOperationException(Strings.Not_Supported.Translate());
            }

            // Start opens the readout; every other option closes it.
            if (_startOrStop == StartOrStopOption.Start)
            {
                target.LiveInstrumentVM.RequestLevelReadoutStart();
            }
            else
            {
                target.LiveInstrumentVM.RequestLevelReadoutClose();
            }

            // The request has already been made above, so null is returned in place of a command.
            return null;
        }

        [Property(PreferedTemplate = PreferedTemplates.SelectableValueLabelLeft, Intersectable = true,
            Order = 30)]
        public SelectableValue<StartOrStopOption> StartOrStopDisplay
        {
            get
            {
                if (_startOrStopDisplay == null)
                {
                    // The choices are all StartOrStopOption values in enum order, and the current
                    // choice is read from the field on each call.
                    _startOrStopDisplay = new SelectableValue<StartOrStopOption>(false,
                                                                          () => Enum.GetValues(typeof(StartOrStopOption)).Cast<StartOrStopOption>(),
                                                                          () => _startOrStop,
                                                                          () => Strings.Action);
                    // The command takes the selection as it stands when the user changes it. The
                    // selector returns the view model itself, because the edited field lives on
                    // it, named through nameof.
                    _startOrStopDisplay.OnUserChanged
                        = () => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_startOrStop)), Toy, toyVm => toyVm, _startOrStopDisplay.CurrentSelection);

                    // Each option is shown as its translated localization key.
                    _startOrStopDisplay.NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate();
                    _startOrStopDisplay.EnabledCheck = () => !Toy.Locked;
                }

                return _startOrStopDisplay;
            }
        }
        #region Base Class Overrides

        protected override string PickInstrumentStepLabel
        {
            get { return PromptingStrings.Select_the_Target_Instrument; }
        }

        #endregion
    }
}
