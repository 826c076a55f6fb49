/*
 * Collects CAD models to mirror and opens the mirror dialog with them. If the building holds
 * exactly one CAD model, OnBegin adds it, marks the step as needing no input, shows the dialog and
 * completes at once. Otherwise the user picks CAD toys as objects; these are appended to the list
 * and the dialog opens.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using System.Linq;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps.CAD
{
    public class SelectCadForMirrorStep:SelectionStep
    {
        /// <summary>
        /// The list belongs to the caller and is shared with copies; picks are appended to it,
        /// never replaced.
        /// </summary>
        private readonly List<CADToy> _cadToys;

        public SelectCadForMirrorStep(IFacade facade,List<CADToy> cadToys)
        :base(facade,()=> PromptingStrings.MirrorCadPromptStepText)
        {
            _cadToys = cadToys;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectCadForMirrorStep(this.Facade, _cadToys);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object; }
        }

        public override bool AllowMultipleSelection
        {
            get { return true; }
        }

        protected override void OnBegin()
        {
            //If there is only one CAD model, just add it to the list of toys and show the dialog right away.
            var cadToys = Facade.Building.DataNode.GetChildToysOfTypeAndDrillContainers<CADToy>();
            // With zero or several models the step waits for the user's selection instead.
            if (cadToys.Count == 1)
            {
                _cadToys.Add(cadToys.First());
                RequiresInput = false;
                UpdateToysAndShowDialog();
                StepComplete(null);
            }
        }

        protected override bool IsSelectable(Toy toy)
        {

            return toy is CADToy;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var tvms = selectedObjects.Cast<IToyViewModel>();
            // The cast relies on IsSelectable admitting only CAD toys.
            _cadToys.AddRange(tvms.Select(toyVm => (CADToy)toyVm.GetToy()));

            UpdateToysAndShowDialog();
            return null;
        }

        private void UpdateToysAndShowDialog()
        {
            // A fresh dialog is resolved on every call. It receives the whole list gathered so far
            // and is shown without waiting for it to close.
            var dialog = GarsaliaLightVmBase.Injector.GetInstance<IMirrorCadModels>();
            dialog.SetCadToys(_cadToys);
            dialog.ShowAndForget();
        }
    }
}
