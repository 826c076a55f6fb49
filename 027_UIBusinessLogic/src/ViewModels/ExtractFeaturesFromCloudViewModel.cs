/*
 * Dialog that drives extraction of geometry from a cloud through a one-step prompt workflow. The
 * mode comes from a string in the application settings. It falls back to the enum default when
 * that string does not parse, and to PointFeatureFromCloud when the UI context does not support
 * it. Changing the mode saves it and hands the prompt a duplicate of its current step.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using CommandStrings = UI.Localization.CommandStrings;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Prompting;
using UI.Settings.Base;
using UI.Interfaces;
using ApplicationSettings = UI.Settings.ApplicationSettings;
using static UI.BusinessLogic.Commands.ExtractGeometryFromCloudCommand;

namespace UI.BusinessLogic.ViewModels
{
   public class ExtractFeaturesFromCloudViewModel : ViewBoss
   {
      public ExtractFeaturesFromCloudViewModel() : base(
          new WindowParameters())
      {
         // The setting is stored as the enum's name, so an unknown or empty string takes the
         // default value.
         _extractionMode = Enum.TryParse(OverwriteSettingsProfile<ApplicationSettings>.Instance.ExtractFromCloudMode, out ExtractionMode mode) ? mode : default(ExtractionMode);

         if (!IsModeSupportedByUiContext(_extractionMode, Facade.UIContext))
         {
            _extractionMode = ExtractionMode.PointFeatureFromCloud;
         }
      }

      private ExtractionMode _extractionMode;

      protected override Action PreviewShow => () =>
      {
         // The step reads the mode through a delegate, so it always sees the current property
         // value, not the one at start.
         var oneStep = new ExtractFeaturesFromCloudStep(Facade, () => ExtractionMode);
         PromptWorkflow selectWorkflow = new PromptWorkflow(Facade, oneStep, () => Strings.Extract_Geometry_from_Cloud);
         selectWorkflow.DoWhenEnded(() => ForceClose());
         Facade.PromptingManager.BeginPrompt(selectWorkflow);
      };

      public ExtractionMode ExtractionMode
      {
         get => _extractionMode;
         set
         {
            if (value == _extractionMode)
               return;
            _extractionMode = value;
            OverwriteSettingsProfile<ApplicationSettings>.Instance.ExtractFromCloudMode = _extractionMode.ToString();
            OverwriteSettingsProfile<ApplicationSettings>.Save();

            var activePrompt = Facade.PromptingManager.ActivePrompt;
            if (activePrompt?.CurrentStep != null)
            {
               // Done only when a prompt with a current step is active; the duplicate is passed to
               // StepCompleted as a one-item sequence.
               var newStep = activePrompt.CurrentStep.Duplicate();
               Facade.PromptingManager.ActivePrompt.StepCompleted(newStep.Yield());
            }
            RaisePropertyChanged();
         }
      }

      public override string Title => Strings.Extract_Geometry_from_Cloud;
   }
}
