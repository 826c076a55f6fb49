/*
 * Report options for a geometry-construction item. It registers ShowGraph and ShowSummary and
 * shows them as bool rows. The direct constructor runs CommonInit, and OnFacadeAssigned runs it
 * again after deserialization.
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
    [Blur("GeometryConstructionReportItemOptionsViewModel", 0)]
    public class GeometryConstructionReportItemOptionsViewModel : ReportItemOptionsDetailsAndReportingFrameToyViewModel
    {
        public GeometryConstructionReportItemOptionsViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        protected GeometryConstructionReportItemOptionsViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            // Unlike the comparison and network alignment options, ShowGraph is added here without
            // the explicit true argument.
            AddReportOptionIfNotExisting(ReportOptionKeys.ShowGraph);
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
