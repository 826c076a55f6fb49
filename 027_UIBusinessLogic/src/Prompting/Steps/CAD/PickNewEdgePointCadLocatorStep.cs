/*
 * Asks the user to click a CAD face and uses the edge point closest to the click to locate a set
 * of edge-point constructions. For both hover and click, point picking is off and face hits report
 * their closest edge point, and hovering draws edge-point markers. A click runs
 * SetEdgePointCadLocatorCommand for all held constructions. Confirming with nothing selected
 * instead deletes the point and CAD toys found under their input buckets.
 */
using System.Linq;
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;

using UI.BusinessLogic.Commands.CAD;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Interfaces.Managers;
using UI.Localization;
using UI.BusinessLogic.Commands;
using GARSALIA.Graphics;

namespace UI.BusinessLogic.Prompting.Steps.CAD
{
    public class PickNewEdgePointCadLocatorStep:SelectionStep
    {
        /// <summary>
        /// Holds its own copy of the constructions, made by ToHashSet in the constructor, so later
        /// changes to the caller's set do not reach this step.
        /// </summary>
        private readonly HashSet<Construction> _edgeFeatures;

        public PickNewEdgePointCadLocatorStep(IFacade facade,HashSet<Construction> edgeFeatures)
            :base(facade,()=> PromptingStrings.ClickToLocateEdgePointPrompt)
        {
            _edgeFeatures = edgeFeatures.ToHashSet();
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new PickNewEdgePointCadLocatorStep(this.Facade,_edgeFeatures);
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
                // Turns point picking off and has a face hit report its closest edge point. Hover
                // and click use the same settings.
                var features = base.MouseOverSelectionFeatures;
                features.PointSelection = false;
                features.OnFaceSelectionExtractClosestEdgePoint = true;

                return features;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var features = base.MouseClickSelectionFeatures;
                features.PointSelection = false;
                features.OnFaceSelectionExtractClosestEdgePoint = true;

                return features;
            }
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // Only faces qualify; the edge point is derived from the face hit.
            return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Face;
        }

        protected override object OnMouseEnter(CadComponentSelection candidate)
        {
            // The marker is built in EdgePoints mode, so hovering previews edge points rather than
            // the face itself.
            return CadOperations.GenerateCadMarker(candidate, CadExtractionMode.EdgePoints);
        }

        protected override object OnMouseLoiter(CadComponentSelection candidate)
        {
            return CadOperations.GenerateCadMarker(candidate, CadExtractionMode.EdgePoints);
        }


        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selection is used. With an empty list nothing runs.
            var cadSelection = selectedObjects.Cast<CadComponentSelection>().FirstOrDefault();
            if (cadSelection != null)
            {
                var command = new SetEdgePointCadLocatorCommand(this.Facade, _edgeFeatures, cadSelection);
                command.Run().Wait();
            }
           
            return null;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Collects the cubbies of point toys and of CAD toys anywhere under each
            // construction's input bucket. Union drops a cubby that is reached twice.
            var toysToDelete=_edgeFeatures.SelectMany(ep => ep.GetInputBucket().GetSpecificDescendentCubbyToyPairs<PointToyBase>().Select(ctp=>ctp.cubby))
                .Union(_edgeFeatures.SelectMany(ep => ep.GetInputBucket().GetSpecificDescendentCubbyToyPairs<CADToy>().Select(ctp=>ctp.cubby)));
            // Deleting these cubbies removes the located inputs, so confirming without a pick
            // clears the edge-point location.
            var command = new DeleteCommand(this.Facade, toysToDelete);
            command.Run().Wait();
            return null;
        }
    }
}
