/*
 * Report options for a page-break item, adding one Edit button to the comment options it inherits.
 * The click looks up the parent report item and the item it reports. It passes that item, as a
 * drawing, to the drawing manager's editor, which it gets from the shared injector.
 */
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur(nameof(EditableReportItemOptionsPageBreakToyViewModel), 0)]
    public class EditableReportItemOptionsPageBreakToyViewModel : ReportItemOptionsCommentsToyViewModel
    {
        public EditableReportItemOptionsPageBreakToyViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
        }

        protected EditableReportItemOptionsPageBreakToyViewModel(BlurSerializer s) : base(s)
        {
        }
        
        [Property(Order = 1, PreferedTemplate = "ButtonNoLabel")]
        public ButtonValue EditTemplate => _editTemplate ?? (_editTemplate = new ButtonValue(()=>Strings.Edit,
                                               () => Strings.Edit,
                                               horizontalAlignment: HorizontalAlignment.Left)
        {
            OnUserClicked = () =>
            {
                // If the parent is not a ReportItemToy, or the reported item is not a DrawingToy,
                // ShowEditor receives null.
                var reportItemToy = Toy.GetParent() as ReportItemToy;
                GarsaliaLightVmBase.Injector.GetInstance<IDrawingManager>().ShowEditor(reportItemToy?.GetItemToReport() as DrawingToy);
                // The click handler returns null as its result.
                return null;
            }
        });
       
        private ButtonValue _editTemplate;
    }
}
