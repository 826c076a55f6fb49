/*
 * Picks the nominal location of one caliper pad, the first or the second, on a projectable toy, a
 * mesh, a cross-section spline or a CAD face. Hovering any of these draws hover graphics at the
 * last mouse point, and leaving clears them. A pick stores the pending point as a reference point
 * in the pad's reference bucket and copies the picked surface toy there once. After the first pad,
 * steps follow for the first pad's actual, the second pad's nominal and the second pad's actual.
 * Confirming the first pad with no pick leads to actual-location and direction steps instead.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using GARSALIA.Core;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Managers;
using SelectionModes = UI.BusinessLogic.Managers.SelectionManager.SelectionModes;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Graphics;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Managers;
using Toy = GARSALIA.Data.Framework.Toy;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps.Caliper
{
    public class AddCaliperNominalLocationStep:AddCaliperLocationStepBase
    {
        public AddCaliperNominalLocationStep(IFacade facade, ToyHolder<CaliperFeatureToy> caliperHolder, bool firstPad)
            : base(facade, caliperHolder,firstPad, () => firstPad ? PromptingStrings.Pick_first_pad_nominal_location : PromptingStrings.Pick_second_pad_nominal_location)
        {
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddCaliperNominalLocationStep(this.Facade,_caliperHolder,_firstPad);
        }

        public override SelectionModes AllowedSelectionModes
        {
            get
            {
                // Objects, CAD components, meshes and cross-section cuts can all be picked,
                // matching the IsSelectable overloads below.
                return SelectionModes.Object|SelectionModes.CADComponent|SelectionModes.MeshComponent|SelectionModes.CrossSectionCutComponent;
            }
        }

        public override SelectionModeFeatures MouseGeomSelectionFeatures
        {
            get
            {
                // Returns fresh settings with Enabled false, turning this selection feature off.
                return new SelectionModeFeatures()
                {
                    Enabled = false
                };
            }
        }

        public override bool SendMouseMoveEventsInObjectMode
        {
            get
            {
                // Object mode still sends mouse moves, so hover graphics follow the cursor over
                // object toys.
                return true;
            }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var features = base.MouseOverSelectionFeatures;

                features.PointSelection = false;
                return features;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var features = base.MouseClickSelectionFeatures;
                // A click on a CAD model takes its point and normal from exact geometry.
                features.SelectedPointAndNormalOnCADModelUseExactGeometry = true;
                return features;
            }
        }

        protected override List<object> PreviewSelection(List<object> candidates, SelectionSource source)
        {
            // Selections that do not come from the graphics pane give null. Graphics selections go
            // through the base preview.
            if (source != SelectionSource.Graphics)
            { return null; }

            return base.PreviewSelection(candidates, source);
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Accepts toys that can be projected onto, except point toys, so an existing point
            // cannot serve as the pad surface.
            return toy is IProjectionTarget and not PointToyBase;
        }

        protected override void OnMouseEnter(IToyViewModel candidate)
        {
            // Each hover overload wraps the candidate in a one-item list with the last mouse
            // point. The CAD and mesh versions return null, so they supply no marker of their own.
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLoiter(IToyViewModel candidate)
        {
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLeave(IToyViewModel candidate)
        {
            ClearHoverGraphics();
        }

        protected override bool IsSelectable(CrossSectionCutToySplineSelection splineSelection)
        {
            return true;
        }

        protected override void OnMouseEnter(CrossSectionCutToySplineSelection candidate)
        {
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLoiter(CrossSectionCutToySplineSelection candidate)
        {
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLeave(CrossSectionCutToySplineSelection candidate)
        {
            ClearHoverGraphics();
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
           // Only CAD faces count; edges and other entity types are rejected.
           return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity== GARSALIA.CAD.CADModelEntity.EntityType.Face;
        }

        protected override object OnMouseEnter(CadComponentSelection candidate)
        {
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
            return null;
        }

        protected override object OnMouseLoiter(CadComponentSelection candidate)
        {
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
            return null;
        }

        protected override void OnMouseLeave(CadComponentSelection candidate)
        {
            ClearHoverGraphics();
        }

        protected override bool IsSelectable(MeshSelection cadSelection)
        {
            return true;
        }
        
        protected override object OnMouseEnter(MeshSelection candidate)
        {
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
            return null;
        }

        protected override object OnMouseLoiter(MeshSelection candidate)
        {
            GenerateHoverGraphics(new List<object>() { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
            return null;
        }

        protected override void OnMouseLeave(MeshSelection candidate)
        {
            ClearHoverGraphics();
        }

        /// <summary>
        /// Returns the reference bucket of the pad this step is for: the second pad's when
        /// _firstPad is false, otherwise the first pad's.
        /// </summary>
        private InputBucket GetInputBucket
        {
            get
            {
                if (!_firstPad)
                {
                    return _caliperHolder.Toy.GetSecondPadReferenceBucket();
                }

                return _caliperHolder.Toy.GetFirstPadReferenceBucket();
            }
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            ClearHoverGraphics();

            // Confirming the first pad without a pick queues the first pad's actual location, the
            // direction and the second pad's actual location. On the second pad nothing follows.
            if (_firstPad)
            {
                return new List<IPromptStep>()
                {
                    new AddCaliperActualLocationStep(this.Facade,_caliperHolder,true),
                    new AddCaliperDirectionStep(this.Facade,_caliperHolder),
                    new AddCaliperActualLocationStep(this.Facade,_caliperHolder,false)
                };
            }

            return null;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var caliperToy = _caliperHolder.Toy.GetCaliperToy();
            // The first pad uses the caliper's pending start point and the second its pending end
            // point. The pending reference toy is kept by the base class.
            var pendingPoint = _firstPad? caliperToy.PendingStartPoint : caliperToy.PendingEndPoint;
            var referenceToy = _pendingReferenceToy;

            ClearHoverGraphics();

            // With no pending point or no reference toy the pick is ignored and nothing is stored.
            if (pendingPoint == null || referenceToy == null)
            {
                return null;
            }

            var bucket = GetInputBucket;

            //Create the toy and save it
            var setLocationCommand = new SetCaliperLocationCommand(this.Facade,bucket,new PointToyBase()
            {
                Point = pendingPoint.GetReduciblePoint(),
                Name = PromptingStrings.Reference_Point
            });
            // Blocks until the reference point is stored in the bucket.
            setLocationCommand.Run().Wait();

            //copy the surface toy only if this is the first time through
            if (!bucket.GetDirectChildToys().Contains(referenceToy))
            {
                // Copies the first holder of the reference toy, as a one-item sequence, into the
                // pad's bucket.
                var command = new CopyCommand(this.Facade, referenceToy.GetFirstHolderOfMe().Yield(), bucket,false);
                command.Run().Wait();
            }

            // After the first pad, this class is reused with false for the second pad's nominal
            // location, with an actual step on each side. After the second pad nothing is queued.
            if (_firstPad)
            {
                return new List<IPromptStep>()
                {
                    new AddCaliperActualStep(this.Facade,_caliperHolder,true),
                    new AddCaliperNominalLocationStep(this.Facade,_caliperHolder,false),
                    new AddCaliperActualStep(this.Facade,_caliperHolder,false),
                };
            }

            return null;
        }
    }
}
