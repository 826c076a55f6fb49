/*
 * Adds reporting-frame selection to the comments and page-break options through two buttons, and
 * at most one of them is visible. ReportingFrame, built in the base class, shows only when the toy
 * has no drawing ancestor and starts a prompt workflow. DrawingReportingFrame shows only inside a
 * drawing and opens a frame-selection window instead. Both act on the parent report item and are
 * disabled while the toy is locked.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("ReportItemOptionsPageBreakAndReportingFrameToyViewModel")]
    public class ReportItemOptionsPageBreakAndReportingFrameToyViewModel : ReportItemOptionsCommentsToyViewModel
    {
        /// <summary>
        /// Created lazily by DrawingReportingFrame and reused on later reads.
        /// </summary>
        private ButtonValue _drawingReportingFrame;
        public ReportItemOptionsPageBreakAndReportingFrameToyViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }
        protected ReportItemOptionsPageBreakAndReportingFrameToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            AddDisplayPropKeyToDictionary((int)Options.ReportingFrame);
        }

        [Property(Group.None, true, 10, nameof(PropertyStrings.ReportItemOptionCapsuleTemplate))]
        public virtual ButtonValue ReportingFrame => GetReportingFrameDisplayProperty();


        [Property(Group.None, true, 10, nameof(PropertyStrings.ReportItemOptionButtonTemplate))]
        public ButtonValue DrawingReportingFrame
        {
            get
            {
                if (_drawingReportingFrame == null)
                {
                    // The label shows the parent report item's frame of reference. It falls back
                    // to the building's working frame name when there is no parent report item or
                    // the item has no frame.
                    _drawingReportingFrame = new ButtonValue(() => PropertyStrings.Select_Frame, () => ParentReportItem?.GetFrameOfReference()?.Name ?? Facade.Building.Converter.WorkingFrameToy.Name, DisplayPropertyTooltip.None, HorizontalAlignment.Left);
                    _drawingReportingFrame.Data = () => ParentReportItem.Yield();
                    _drawingReportingFrame.OnUserClicked = () =>
                    {
                        // Data yields the parent report item, which is filtered to ReportItemToy
                        // here before the window receives it.
                        var vm = new DrawingFrameSelectViewModel(Facade, _drawingReportingFrame.Data().OfType<ReportItemToy>());
                        vm.ShowAndForget();
                        return null;
                    };
                    _drawingReportingFrame.VisibilityCheck = () => Toy.FindDrawingAncestor() != null;
                    _drawingReportingFrame.EnabledCheck = () => !Toy.Locked;
                }
                return _drawingReportingFrame;
            }
        }
    }
}
