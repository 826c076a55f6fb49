/*
 * Menu action that opens the cloud feature extraction window, tied to the subscription on cloud
 * existence in the facade.
 */
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Commands
{
    public class ExtractFromCloudUserAction : SubscribingUserAction
    {
        public override string IconResource { get; } = "ExtractFromCloudIcon";
        public ExtractFromCloudUserAction(IFacade facade) : base(facade)
        {
        }

        protected override Subscriptions Subscription => Subscriptions.CloudExistenceInFacade;

        protected override async Task OnExecute()
        {
            var vm = new ExtractFeaturesFromCloudViewModel();
            // The window is shown without awaiting it, so OnExecute finishes as soon as
            // ShowAndForget returns.
            vm.ShowAndForget();
        }

        public override string MenuTitle => Strings.Extract_Geometry_from_Cloud;

        public override string Tooltip => TooltipStrings.ExtractFromCloudTooltip;
    }
}
