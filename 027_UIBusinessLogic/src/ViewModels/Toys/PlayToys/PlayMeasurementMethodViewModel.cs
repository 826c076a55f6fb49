/*
 * Sets an instrument's measurement method to scan or probe when played. The instrument is chosen
 * through the default data prompt button. The choice is kept in _scanOrProbe, which defaults to
 * Probe and is serialized after the base state. GetPlay hands the toy's instrument and the choice
 * to SetMeasurementMethodCommand. The dropdown leaves out NoSelection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using UI.Settings;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayMeasurementMethodViewModel", 0)]
    public class PlayMeasurementMethodViewModel : PlayToyWithDataViewModel<PlayMeasurementMethod, Instrument>
    {
        #region constructors
        public PlayMeasurementMethodViewModel(PlayMeasurementMethod toy, IFacade facade)
            : base(toy, facade)
        {
        }

        protected PlayMeasurementMethodViewModel(BlurSerializer s)
            : base(s)
        {
            // This is read after base(s), in the same order Serialize writes it.
            _scanOrProbe = s.Read<LiveInstrumentViewModel.ScanOrProbeOption>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_scanOrProbe);
        }
        #endregion

        #region ToyImplementation
        protected override ICommandBase GetPlay()
        {
            // The instrument is taken from the toy when the play is built, so it reflects the
            // latest selection.
            return new SetMeasurementMethodCommand(Facade, Toy.GetData(), _scanOrProbe);
        }
        #endregion

        #region DataProperties

        private ButtonValue _selectDataForPlayToy;

        /// <summary>
        /// The same prompt text is passed for both prompt texts. The button is created once and
        /// cached.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
        public ButtonValue SelectDataForPlayToy => _selectDataForPlayToy ?? (_selectDataForPlayToy =
                GetDefaultPromptForData(
                    () => Strings.Instrument,
                    () => PromptingStrings.Select_the_Target_Instrument,
                    () => PromptingStrings.Select_the_Target_Instrument
                ));

        #endregion

        #region scanOrProbe
        /// <summary>
        /// Probe is the default for new toys; deserialization replaces it.
        /// </summary>
        private LiveInstrumentViewModel.ScanOrProbeOption _scanOrProbe = LiveInstrumentViewModel.ScanOrProbeOption.Probe;
        /// <summary>
        /// A new list is built on each call, with NoSelection filtered out so it cannot be chosen.
        /// </summary>
        private List<LiveInstrumentViewModel.ScanOrProbeOption> GetScanProbeOptions() => Enum.GetValues(typeof(LiveInstrumentViewModel.ScanOrProbeOption)).Cast<LiveInstrumentViewModel.ScanOrProbeOption>().Where(e=>e!=LiveInstrumentViewModel.ScanOrProbeOption.NoSelection).ToList();

        
        private IEnumerable<LiveInstrumentViewModel.ScanOrProbeOption> ScanOrProbeOptions => GetScanProbeOptions();

        /// <summary>
        /// OnUserChanged reads CurrentSelection at change time; the dropdown is disabled while the
        /// toy is locked.
        /// </summary>
        [Property(Group.None, true, 30, PreferedTemplates.SelectableValueLabelLeft, CompositeGroup.None, false, false)]
        public SelectableValue<LiveInstrumentViewModel.ScanOrProbeOption> ScanOrProbeDisplay =>
            _scanOrProbeDisplay ?? (_scanOrProbeDisplay = new SelectableValue<LiveInstrumentViewModel.ScanOrProbeOption>
            (
                false,
                () => ScanOrProbeOptions,
                () => _scanOrProbe,
                () => Strings.Action
            ) {
                OnUserChanged = ()=> GetSetScanOrProbeCommand(_scanOrProbeDisplay.CurrentSelection),
                NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(), 
                EnabledCheck = () => !Toy.Locked
            });

        private SelectableValue<LiveInstrumentViewModel.ScanOrProbeOption> _scanOrProbeDisplay;
        /// <summary>
        /// The backing field is found by name, so the command writes _scanOrProbe, which GetPlay
        /// and Serialize then read.
        /// </summary>
        public SetViewModelPropertyCommand GetSetScanOrProbeCommand(LiveInstrumentViewModel.ScanOrProbeOption newValue) => 
            new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_scanOrProbe)), Toy, toyVm => toyVm, newValue);
        #endregion
    }
}
