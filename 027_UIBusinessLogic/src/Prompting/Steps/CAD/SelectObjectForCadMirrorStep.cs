/*
 * Prompting step where the user picks the object that CAD models are mirrored about, and the
 * chosen toy is handed to the mirror dialog. Only valid physical toys that are planar or frames
 * can be picked, and both prompting modes offer construction outputs only.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.BusinessLogic.Managers;

namespace UI.BusinessLogic.Prompting.Steps.CAD
{
    public class SelectObjectForCadMirrorStep : SelectionStep
    {
        /// <summary>
        /// Receives the picked object; copies of the step share the same dialog.
        /// </summary>
        private readonly IMirrorCadModels _dialog;

        public SelectObjectForCadMirrorStep(IFacade facade, IMirrorCadModels vm) : base(facade, 
            () => PromptingStrings.SelectMirrorObjectPromptText)
        {
            _dialog = vm;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectObjectForCadMirrorStep(Facade, _dialog);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            // This is object selection only, so CAD components cannot be picked in this step.
            get { return SelectionManager.SelectionModes.Object; }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get { return AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions; }

        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get { return AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions; }

        }

        protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
        {
            var pp = toy as PhysicalToy;
            // The toy must be a valid PhysicalToy and also either IPlanar or a FrameToy.
            return pp != null && pp.Valid && (pp is IPlanar || pp is FrameToy);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Takes the first selection as a toy view model; the cast throws if it is anything
            // else.
            _dialog.MirrorObject = ((IToyViewModel)selectedObjects[0]).GetToy();
            return null;
        }
    }
}
