/*
 * Deletes a preset by running the inherited add-preset command in reverse: Do calls the base Undo
 * and Undo calls the base Do, on the same preset and view model handed to the base constructor.
 */
namespace UI.BusinessLogic.Commands
{
    using System.Threading;

    using UI.BusinessLogic.Base;
    using UI.BusinessLogic.Bindables.Instruments;
    using UI.Interfaces.Data;
    using UI.Localization;
    using UI.Settings;
    using UI.Settings.Base;

    public class DeleteInstrumentPresetCommand : AddNewInstrumentActionPresetCommand
    {
        public DeleteInstrumentPresetCommand(IFacade facade, InstrumentActionPreset newPreset, SetInstrumentActionParametersViewModel refreshableVm) : base(facade, newPreset, refreshableVm)
        {
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            base.Undo();
        }

        public override void Undo()
        {
            base.Do();
        }

        public override string Description
        {
            get { return CommandStrings.Delete_Instrument_Parameter_Presets; }
            // The description is fixed, and assignments to it are ignored.
            set { }
        }
    }
}
