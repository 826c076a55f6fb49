/*
 * Options panel for an SPC report item. It adds a details toggle, off by default, and a graph
 * toggle labelled Show Graph, on by default, to the page-break, comments and reporting-frame
 * options.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("SPCReportItemOptions")]
    public class SPCReportItemOptions : ReportItemOptionsPageBreakAndReportingFrameToyViewModel
    {
        public SPCReportItemOptions(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// This constructor registers its keys already during deserialization, and the class has no
        /// OnFacadeAssigned override. The inherited OnFacadeAssigned re-runs only the base classes'
        /// setup.
        /// </summary>
        protected SPCReportItemOptions(BlurSerializer s) : base(s)
        {
            CommonInit();
        }

        private void CommonInit()
        {
            AddReportOptionIfNotExisting((int)Options.ShowDetails, false);
            AddDisplayPropKeyToDictionary((int)Options.ShowDetails);

            AddReportOptionIfNotExisting((int) Options.ShowGraph, true);
            AddDisplayPropKeyToDictionary((int) Options.ShowGraph);
        }

        [Property(Group.BoolReportItemOptions, true, 30, "ReportItemOptionBoolTemplate")]
        public BoolValue ShowDetailsValue => GetShowDetailsDisplayProperty();

        [Property(Group.BoolReportItemOptions, true, 40, "ReportItemOptionBoolTemplate")]
        public BoolValue ShowGraphValue => GetBoolValue(Options.ShowGraph, () => Strings.Show_Graph);
    }
}
