/*
 * Options panel for a quick alignment report item, with the same two extra toggles as the
 * points-to-points variant: summary, on by default, and error graph, off by default. They are
 * stored in the inherited option dictionary next to the details, page-break, comment and
 * reporting-frame options.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("QuickAlignmentReportItemOptionsViewModel")]
    public class QuickAlignmentReportItemOptionsViewModel : ReportItemOptionsDetailsAndReportingFrameToyViewModel
    {
        public QuickAlignmentReportItemOptionsViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        protected QuickAlignmentReportItemOptionsViewModel(BlurSerializer s) : base(s)
        {

        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// Registering the display-property key is what lets the base getters cache a BoolValue for
        /// it. Without it, their indexer read would throw on a missing key.
        /// </summary>
        private void CommonInit()
        {
            AddReportOptionIfNotExisting((int)Options.ShowSummary, true);
            AddDisplayPropKeyToDictionary((int)Options.ShowSummary);
            AddReportOptionIfNotExisting((int)Options.ShowGraph, false);
            AddDisplayPropKeyToDictionary((int)Options.ShowGraph);
        }

        [Property(Group.BoolReportItemOptions, true, 30, "ReportItemOptionBoolTemplate")]
        public BoolValue ShowSummaryValue => GetShowSummaryDisplayProperty();

        [Property(Group.BoolReportItemOptions, true, 40, "ReportItemOptionBoolTemplate")]
        public BoolValue ShowGraphValue => GetShowErrorGraphDisplayProperty();
    }
}
