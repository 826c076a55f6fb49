/*
 * Two tolerance edit buttons that reuse EditToleranceButtonViewModel and differ only in the
 * display factory: length for linear and angle for angular, each given
 * MultiPanelExtensions.GetPropertyPanel.
 */
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.DoubleDisplay.Tolerance;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public class EditLinearToleranceButtonViewModel : EditToleranceButtonViewModel
    {
        /// <summary>
        /// Both constructors wrap the accept action with SetToleranceCommand's description, so the
        /// two buttons share the same accept wrapping.
        /// </summary>
        public EditLinearToleranceButtonViewModel(IFacade facade,
                                                  GARSALIA.Core.ISetToleranceProvider toleranceProvider)
            : base(facade,
                   toleranceProvider,
                   new LengthToleranceDisplayFactory(facade, MultiPanelExtensions.GetPropertyPanel),
                   AcceptAction.WrapCommands(Commands.Tolerance.SetToleranceCommand.GetDescription()))
        {
        }
    }
    public class EditAngularToleranceButtonViewModel : EditToleranceButtonViewModel
    {
        public EditAngularToleranceButtonViewModel(IFacade facade,
                                                   GARSALIA.Core.ISetToleranceProvider toleranceProvider)
            : base(facade,
                   toleranceProvider,
                   new AngleToleranceDisplayFactory(facade, MultiPanelExtensions.GetPropertyPanel),
                   AcceptAction.WrapCommands(Commands.Tolerance.SetToleranceCommand.GetDescription()))
        {
        }
    }
}
