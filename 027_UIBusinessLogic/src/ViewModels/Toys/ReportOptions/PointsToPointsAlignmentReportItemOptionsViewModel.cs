/*
 * Options panel for a points-to-points alignment report item. It adds a summary toggle (on by
 * default) and an error-graph toggle (off by default) to the inherited details, page-break,
 * comment and reporting-frame options. Both are kept as booleans in the base class's option
 * dictionary.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;


namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("PointsToPointsAlignmentReportItemOptionsViewModel")]
    public class PointsToPointsAlignmentReportItemOptionsViewModel : ReportItemOptionsDetailsAndReportingFrameToyViewModel
    {
        public PointsToPointsAlignmentReportItemOptionsViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        protected PointsToPointsAlignmentReportItemOptionsViewModel(BlurSerializer s) :base(s)
        {
            
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// Runs at construction and again after a deserialized instance gets its facade. Saved
        /// values are kept because defaults only fill missing keys, while the cached display
        /// properties for these keys are reset to null.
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
