/*
 * Options view model for a template report item. It registers no boolean options of its own and
 * offers an Edit button that opens the drawing editor for the drawing the parent report item
 * reports.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("TemplateReportItemOptionsViewModel")]
    public class TemplateReportItemOptionsViewModel : ReportItemOptionsToyViewModel
    {
        /// <summary>
        /// Built lazily on first read of EditTemplate and reused afterwards.
        /// </summary>
        private ButtonValue _editTemplate;
        public TemplateReportItemOptionsViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
        }

        protected TemplateReportItemOptionsViewModel(BlurSerializer s) :base(s)
        {
            
        }

        [Property(Group.None, true, 1, "ButtonNoLabel")]
        public ButtonValue EditTemplate
        {
            get 
            {
                if (_editTemplate == null)
                {
                    _editTemplate = new ButtonValue(() => Strings.Edit, () => Strings.Edit, DisplayPropertyTooltip.None, HorizontalAlignment.Left);
                    _editTemplate.OnUserClicked = () =>
                    {
                        // The drawing is looked up at click time. It is null if the parent is not
                        // a ReportItemToy or the reported item is not a DrawingToy, and it is
                        // passed to the editor either way.
                        var reportItemToy = Toy.GetParent() as ReportItemToy;
                        var drawingToy = reportItemToy?.GetItemToReport() as DrawingToy;
                        GarsaliaLightVmBase.Injector.GetInstance<IDrawingManager>().ShowEditor(drawingToy);
                        return null;
                    };
                    _editTemplate.EnabledCheck = () => !Toy.Locked;
                }
                return _editTemplate;
            }
        }
    }
}
