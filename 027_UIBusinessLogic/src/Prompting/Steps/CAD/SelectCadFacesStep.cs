/*
 * Gathers CAD faces, and optionally whole CAD models picked as toys, into a CadFacesHolder
 * supplied by the caller. Multiple selection is allowed in CAD-component mode. Picked faces go in
 * through AddFaces and picked CAD model view models through AddFullModels. OnMakeCopy passes the
 * same holder, so every copy of the step adds to one shared collection.
 */
using GARSALIA.CAD;
using GARSALIA.GraphicsPanes;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Interfaces.Managers;
using System.Linq;

namespace UI.BusinessLogic.Prompting.Steps.CAD
{
    public class SelectCadFacesStep : SelectionStep
    {
        private readonly CadFacesHolder _cadFaces;
        /// <summary>
        /// When false, CAD toys cannot be picked as whole models and only faces are accepted.
        /// </summary>
        private readonly bool _allowModelFromTree;

        public SelectCadFacesStep(IFacade facade, CadFacesHolder faceHolder, Func<string> promptString, bool allowModelFromTree = true, bool overridePromptTextForEnter = true)
            : base(facade, promptString)
        {
            _cadFaces = faceHolder;
            _allowModelFromTree = allowModelFromTree;
            OverridePromptTextForEnter = overridePromptTextForEnter;
        }

        /// <summary>
        /// Set once from the constructor argument, which defaults to true.
        /// </summary>
        protected override bool OverridePromptTextForEnter { get; }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.CADComponent; }
        }

        public override bool AllowMultipleSelection
        {
            get { return true; }
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectCadFacesStep(this.Facade, _cadFaces, _promptText, _allowModelFromTree, OverridePromptTextForEnter);
        }

        protected override bool IsSelectable(Toy toy)
        {
            return _allowModelFromTree && toy is CADToy;
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // Only faces count; edges and other entity types are rejected.
            return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == GARSALIA.CAD.CADModelEntity.EntityType.Face;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // A mixed selection is split by type. Items that are neither CAD toy view models nor
            // CAD component selections are ignored.
            _cadFaces.AddFullModels(selectedObjects.OfType<CadToyViewModel>().Select(tvm=>tvm.Toy));
            _cadFaces.AddFaces(selectedObjects.OfType<CadComponentSelection>().Select(c=>c.ComponentInfo));
            return null;
        }
    }
}
