/*
 * First layer above the abstract options base. It registers a start-new-page toggle, off by
 * default, which every options view model in these files inherits except the template one.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("ReportItemOptionsPageBreakToyViewModel")]
    public class ReportItemOptionsPageBreakToyViewModel : ReportItemOptionsToyViewModel
    {
        public ReportItemOptionsPageBreakToyViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }
        protected ReportItemOptionsPageBreakToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            AddReportOptionIfNotExisting((int)Options.StartNewPage, false);
            AddDisplayPropKeyToDictionary((int)Options.StartNewPage);
        }

        /// <summary>
        /// Hidden for options inside a drawing table. Its value is read from and changed through
        /// the shared option dictionary like the other toggles.
        /// </summary>
        [Property(Group.None, true, 1, "ReportItemOptionBoolTemplate")]
        public BoolValue StartNewPageValue => GetStartNewPageDisplayProperty();
        
    }
}
