/*
 * Renames a tooling definition's profile by swapping ProfileName with a stored name, so Do and
 * Undo share one Swap and two calls restore the first name. Unlike the other tooling commands, it
 * takes no refresh callback. Refresh requests go to the live instrument view model and to the
 * tooling's bindable only when that bindable is found in DefinedTooling.
 */
using System;
using System.Linq;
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
    /// This command sets the profile name of a tooling definition
    /// </summary>
    public class SetToolingProfileNameCommand : CommandBase
    {
        private readonly ToolingDefinition _toolingDefinition;
        /// <summary>
        /// The name not currently applied: the new name before Do, the old one after.
        /// </summary>
        private string _otherName;

        public Instrument Instrument { get; }
        public override Exception CanExecuteException => null;

        public SetToolingProfileNameCommand(IFacade facade, Instrument instrument, ToolingDefinition toolingDefinition, string newName) : base(facade)
        {
            _toolingDefinition = toolingDefinition;
            _otherName = newName;
            Instrument = instrument;
        }

        private void Swap()
        {
            var prevName = _toolingDefinition.ProfileName;
            _toolingDefinition.ProfileName = _otherName;
            _otherName = prevName;

            var instVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
            var liveInstVm = instVm?.LiveInstrumentVM;
            // Matching is by reference, so only a bindable wrapping this very ToolingDefinition
            // instance counts. When none matches, neither refresh is requested.
            var toolingDefBindable = liveInstVm?.DefinedTooling.FirstOrDefault(bindable => ReferenceEquals(bindable.ToolingDefinition, _toolingDefinition));
            if (toolingDefBindable != null)
            {
                Facade.RequestRefresh(liveInstVm);
                Facade.RequestRefresh(toolingDefBindable);
            }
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
            get => string.Format(Strings.Set__0_, Strings.Name);
            set { }
        }
    }
}
