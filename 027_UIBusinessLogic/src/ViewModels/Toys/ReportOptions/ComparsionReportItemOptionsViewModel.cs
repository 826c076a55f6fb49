/*
 * Lets the user set report options for a comparison item. It registers ShowGraph, with an explicit
 * true default, and ShowSummary as report options and shows them as bool rows, plus a high/low
 * points flag that belongs to this view model. The direct constructor runs CommonInit. The
 * deserializing constructor does not, so CommonInit runs again from OnFacadeAssigned. The high/low
 * flag is written after all base data and read back in that same position.
 */
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Extensions;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;
namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("ComparisonReportItemOptionsViewModel", 0)]
    public class ComparsionReportItemOptionsViewModel : ReportItemOptionsDetailsAndReportingFrameToyViewModel
    {
        public ComparsionReportItemOptionsViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        protected ComparsionReportItemOptionsViewModel(BlurSerializer s) : base(s)
        {
            // The flag is read right after base data, mirroring Serialize, so both must change
            // together.
            _showHighLowPoints = s.ReadBool();
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_showHighLowPoints);
        }
        
        public bool ShowHighLowPoints => _showHighLowPoints;

        private bool _showHighLowPoints;

        private void CommonInit()
        {
            // Only ShowGraph gets the extra true argument here; ShowSummary relies on the method's
            // default.
            AddReportOptionIfNotExisting(ReportOptionKeys.ShowGraph, true);
            AddDisplayPropKeyToDictionary(ReportOptionKeys.ShowGraph);
            AddReportOptionIfNotExisting(ReportOptionKeys.ShowSummary);
            AddDisplayPropKeyToDictionary(ReportOptionKeys.ShowSummary);
        }

        [Property(Group.BoolReportItemOptions, Order = 30, PreferedTemplate = "ReportItemOptionBoolTemplate")]
        public BoolValue ShowSummaryValue => GetShowSummaryDisplayProperty();

        [Property(Group.BoolReportItemOptions, Order = 40, PreferedTemplate = "ReportItemOptionBoolTemplate")]
        public BoolValue ShowGraphValue => GetShowErrorGraphDisplayProperty();

        /// <summary>
        /// Built once. A change is sent as a SetViewModelPropertyCommand that targets the
        /// _showHighLowPoints field by name for this single toy, rather than writing the field
        /// directly. The row is disabled while the toy is locked.
        /// </summary>
        [Property(Group.BoolReportItemOptions, Order = 50, PreferedTemplate = "ReportItemOptionBoolTemplate")]
        public BoolValue ShowHighLowPointsDisplay => _showHighLowPointsDisplay ?? (_showHighLowPointsDisplay = new BoolValue(() => PropertyStrings.HighLowPoints)
        {
            DataSource = () => _showHighLowPoints,
            CommandWhenChanged = value => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_showHighLowPoints)), Toy.YieldList<Toy>(), toyVm => toyVm, value),
            EnabledCheck = () => !Toy.Locked
        });

        private BoolValue _showHighLowPointsDisplay;

        /// <summary>
        /// Overridden only to hide the reporting frame button from this options view.
        /// </summary>
        [Property(Group.None, Hide = true)]
        public override ButtonValue ReportingFrame => GetReportingFrameDisplayProperty();
    }
}
