/*
 * Adds a free-text comments field to the page-break options. The text lives in the inherited
 * Comments property rather than in the boolean option dictionary, so only its display-property key
 * is registered here.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("ReportItemOptionsCommentsToyViewModel", 1)]
    public class ReportItemOptionsCommentsToyViewModel : ReportItemOptionsPageBreakToyViewModel
    {
        public ReportItemOptionsCommentsToyViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }
        protected ReportItemOptionsCommentsToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            AddDisplayPropKeyToDictionary((int)Options.Comments);
        }


        /// <summary>
        /// Hidden when the options sit inside a drawing table, and read-only while the toy is
        /// locked.
        /// </summary>
        [Property(Group.None, true, 200, "ToyGeneralMultiLineTextEntry")]
        public TextValue CommentsValue => GetCommentsDisplayProperty();
        
    }
}
