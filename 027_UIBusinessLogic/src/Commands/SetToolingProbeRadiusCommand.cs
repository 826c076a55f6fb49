/*
 * Sets a tooling definition's ForProbeRadius by swapping it with a stored value, so the one Swap
 * method serves as both Do and Undo. The stored value starts as the requested radius. Each swap
 * applies it and keeps what it replaced, so Do followed by Undo returns the original radius. After
 * the swap the instrument's live view model gets a refresh request when it exists, and the
 * caller's callback is invoked.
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
    /// This command sets the probe radius of a tooling definition
    /// </summary>
    public class SetToolingProbeRadiusCommand : CommandBase
    {
        /// <summary>
        /// The radius not currently applied. For example, with 2.0 set and 3.0 requested, it holds
        /// 3.0 before Do and 2.0 after.
        /// </summary>
        double _otherRadius;
        private readonly ToolingDefinition _toolingDefinition;
        private readonly Action _refreshAction;
        
        public Instrument Instrument { get; }

        public override Exception CanExecuteException =>
            null;

        public SetToolingProbeRadiusCommand(IFacade facade, Instrument instrument, ToolingDefinition toolingDefinition, double newRadius, Action refreshAction) : base(facade)
        {
            Instrument = instrument;
            _toolingDefinition = toolingDefinition;
            _otherRadius = newRadius;
            _refreshAction = refreshAction;
        }

        private void Swap()
        {
            var prevRadius = _toolingDefinition.ForProbeRadius;
            _toolingDefinition.ForProbeRadius = _otherRadius;
            _otherRadius = prevRadius;

            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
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
            get => string.Format(Strings.Set__0_, Strings.Probe_Diameter);
            set { }
        }
    }
}
