/*
 * Report options for a network-alignment item. It registers ShowGraph, with an explicit true
 * default, and ShowSummary and shows both as bool rows. The direct constructor runs CommonInit,
 * and OnFacadeAssigned runs it again after deserialization.
 */
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Extensions;
using UI.BusinessLogic.Mapping;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("NetworkAlignmentReportItemOptionsViewModel", 0)]
    public class NetworkAlignmentReportItemOptionsViewModel : ReportItemOptionsDetailsAndReportingFrameToyViewModel
    {
        public NetworkAlignmentReportItemOptionsViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        protected NetworkAlignmentReportItemOptionsViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            // ShowGraph gets the extra true argument; ShowSummary uses the method's default.
            AddReportOptionIfNotExisting(ReportOptionKeys.ShowGraph, true);
            AddDisplayPropKeyToDictionary(ReportOptionKeys.ShowGraph);
            AddReportOptionIfNotExisting(ReportOptionKeys.ShowSummary);
            AddDisplayPropKeyToDictionary(ReportOptionKeys.ShowSummary);
        }

        [Property(Group.BoolReportItemOptions, Order = 30, PreferedTemplate = "ReportItemOptionBoolTemplate")]
        public BoolValue ShowSummaryValue => GetShowSummaryDisplayProperty();

        [Property(Group.BoolReportItemOptions, Order = 40, PreferedTemplate = "ReportItemOptionBoolTemplate")]
        public BoolValue ShowGraphValue => GetShowErrorGraphDisplayProperty();
    }
}
