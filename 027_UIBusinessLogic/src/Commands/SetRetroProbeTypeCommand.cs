/*
 * Sets the retro probe on a retro probe tooling type by swapping it with a stored probe, so the
 * same Swap serves both Do and Undo. Each Swap writes the stored probe into the tooling type and
 * keeps the one it replaced, so two swaps return to the start. Afterwards it refreshes the
 * instrument's live view model, if one can be found, and invokes the caller's refresh callback.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command sets the retro probe of a retro probe tooling type
    /// </summary>
    public class SetRetroProbeTypeCommand : CommandBase
    {
        private readonly Instrument _instrument;
        private readonly RetroProbeToolingType _probeToolingType;
        /// <summary>
        /// Holds whichever probe is not currently applied: the new probe before Do, the earlier
        /// probe after it.
        /// </summary>
        private RetroProbe _otherValue;
        private readonly Action _refreshAction;
        

        public override Exception CanExecuteException =>
            null;

        public SetRetroProbeTypeCommand(IFacade facade, Instrument instrument, RetroProbeToolingType probeToolingType, RetroProbe newProbe, 
            Action refreshAction) : base(facade)
        {
            _instrument = instrument;
            _probeToolingType = probeToolingType;
            _otherValue = newProbe;
            _refreshAction = refreshAction;
        }

        private void Swap()
        {
            var prevValue = _probeToolingType.RetroProbe;
            _probeToolingType.RetroProbe = _otherValue;
            _otherValue = prevValue;

            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(_instrument);
            // Either lookup may give null, and then only the callback runs.
            var liveInstVm = instVm?.LiveInstrumentVM;
            if (liveInstVm != null)
                Facade.RequestRefresh(liveInstVm);

            _refreshAction?.Invoke();
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            Swap();
        }

        public override void Undo()
        {
            Swap();
        }


        public override string Description
        {
            get => string.Format(Strings.Set__0_, Strings.Retro_Probe);
            set { }
        }
    }
}
