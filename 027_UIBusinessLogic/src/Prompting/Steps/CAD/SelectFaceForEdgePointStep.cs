/*
 * Asks the user to pick a CAD face and makes it the primary face of a list of edge-point
 * constructions through SetEdgePointCadPrimaryFaceCommand. Hover, click and geometric selection
 * all turn off point picking and ignore CAD edges, so hits resolve to faces. Geometric selection
 * also keeps only visible items. The first face picked is applied to every construction in the
 * list.
 */
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands.CAD;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps.CAD
{
    public class SelectFaceForEdgePointStep : SelectionStep
    {
        /// <summary>
        /// The list is shared with copies made by OnMakeCopy and is handed to the command as is.
        /// </summary>
        private List<Construction> _edgePointsToUpdate;

        public SelectFaceForEdgePointStep(IFacade facade, List<Construction> edgePointsToUpdate)
            : base(facade, () => Strings.Select_primary_CAD_face)
        {
            _edgePointsToUpdate = edgePointsToUpdate;
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.CADComponent;
            }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var features = base.MouseOverSelectionFeatures;

                features.PointSelection = false;
                features.IgnoreCADEdges = true;
                return features;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                // Reuses the hover settings, so hover and click treat hits the same way.
                return MouseOverSelectionFeatures;
            }
        }

        public override SelectionModeFeatures MouseGeomSelectionFeatures
        {
            get
            {
                var features = base.MouseGeomSelectionFeatures;

                features.PointSelection = false;
                features.IgnoreCADEdges = true;
                // Only visible faces take part in geometric selection.
                features.GeomSelectOnlyVisible = true;
                return features;
            }
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectFaceForEdgePointStep(this.Facade, _edgePointsToUpdate);
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Face;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first CAD component selection is used. It is cast to the concrete type the
            // command takes.
            var cadSelection = selectedObjects.OfType<ICadComponentSelection>().First();

            var command = new SetEdgePointCadPrimaryFaceCommand(Facade, _edgePointsToUpdate, (CadComponentSelection)cadSelection);
            // Blocks until the primary face is set, before the step returns.
            command.Run().Wait();

            return null;
        }
    }
}
