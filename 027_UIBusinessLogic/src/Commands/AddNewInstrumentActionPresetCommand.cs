/*
 * Adds an instrument action preset to the shared instrument configuration profile, filed under the
 * view model's instrument model id, and then refreshes that view model so it shows the change.
 * Undo removes the same preset object from the same model id and refreshes again. Both directions
 * read the profile through the static `Instance`, so they act on one shared settings object.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
   public class AddNewInstrumentActionPresetCommand : CommandBase
   {
      public AddNewInstrumentActionPresetCommand(IFacade facade,
         InstrumentActionPreset newPreset,
         SetInstrumentActionParametersViewModel refreshableVm)
         : base(facade)
      {
         NewPreset = newPreset;
         RefreshableVm = refreshableVm;
      }

      public override Exception CanExecuteException => null;

      public override void Do(CancellationToken cancelToken = default)
      {

         // The model id comes from the view model at call time, so Do and Undo use whatever id it
         // holds when each runs.
         var profile = OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance;
         profile.AddActionPresetsForModelID(RefreshableVm.InstrumentModelId, NewPreset);
         RefreshableVm.ProcessorRefresh();
      }

      public override void Undo()
      {
         var profile = OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance;
         profile.RemoveActionPresetsForModelID(RefreshableVm.InstrumentModelId, NewPreset);

         RefreshableVm.ProcessorRefresh();
      }

      /// <summary>
      /// The setter discards every assignment, so the description is always the localized preset
      /// text.
      /// </summary>
      public override string Description { get => CommandStrings.Add_Instrument_Parameter_Presets;
         set { } }

      protected override bool Undoable => false;
      public InstrumentActionPreset NewPreset { get; }
      public SetInstrumentActionParametersViewModel RefreshableVm { get; }
   }
}
