/*
 * View model for editing a nominally defined tolerance. It exposes a tolerance class selector and
 * a button that opens the tolerance table dialog, both created once from the factory at
 * construction and marked refreshable.
 */
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.NominallyDefined
{
    public class ToleranceNominallyDefinedViewModel : RefreshableVmBase
    {
        private readonly IFacade _facade;

        public ToleranceNominallyDefinedViewModel(IFacade facade, INominallyDefinedToleranceDisplayPropsFactory factory)
        {
            _facade = facade;
            ToleranceClassDisplayProperty = factory.CreateToleranceClassDisplayProperty(facade);
            ShowToleranceTableDialog = ToleranceTableDialogButtonBuilder.Create(facade, factory);
        }

        [Refreshable]
        public ISelectableValue<string> ToleranceClassDisplayProperty { get; }

        [Refreshable]
        public ButtonValue ShowToleranceTableDialog { get; }
    }
}
