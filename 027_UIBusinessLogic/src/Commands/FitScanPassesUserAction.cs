/*
 * A menu action that asks the user for a fit tolerance and fits scan passes on the chosen clouds,
 * reporting each cloud's outcome as a toast. The clouds come from ContextOverrideCloudWithInputs
 * when it is set, otherwise from the CloudWithInputs among the context toys, and CanExecute uses
 * the same choice. Only after the dialog closes with OK does FitScanPassesCommand run with that
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class FitScanPassesUserAction : UserAction
    {
        public FitScanPassesUserAction(IFacade facade) : base(facade)
        {
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        public List<CloudWithInputs> ContextOverrideCloudWithInputs { private get; set; }

        protected override bool CanExecute()
        {
            // Enabled only when FitScanPassesCommand.CanExecute returns non-null for these clouds.
            return FitScanPassesCommand.CanExecute((ContextOverrideCloudWithInputs ?? ContextToys.OfType<CloudWithInputs>().ToList())) != null;
        }

        protected async override Task OnExecute()
        {
            var clouds = ContextOverrideCloudWithInputs ?? ContextToys.OfType<CloudWithInputs>().ToList();
            var editToleranceVm = new CloudFitSettingsViewModel();
            await editToleranceVm.Show();
            if (editToleranceVm.DialogResult == Interfaces.Dialogs.DialogButton.OK)
            {
                var cmd = new FitScanPassesCommand(this.Facade, clouds, editToleranceVm.Tolerance);
                await cmd.Run();
                // Toasts follow the clouds the command reports, not the input list; a null result
                // gives the failure message.
                clouds = cmd.FitResults.Keys.ToList();
                foreach (var cloud in clouds)
                {
                    var result = cmd.FitResults[cloud];
                    var message = result == null
                        ? string.Format(CommandStrings.Scan_pass_fit_for_cloud__0__failed_, cloud.Name)
                        : string.Format(CommandStrings.Scan_pass_fit_for_cloud__0__succeeded_, cloud.Name);
                    var payload = new CloudFitSettingsShowToastPayload(this.Facade, result, CommandStrings.Fit_Scan_Passes, message);
                    Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
                }
            }
        }

        public override string MenuTitle => CommandStrings.Fit_Scan_Passes;

        public override int Priority => int.MaxValue - 20;
    }
}
