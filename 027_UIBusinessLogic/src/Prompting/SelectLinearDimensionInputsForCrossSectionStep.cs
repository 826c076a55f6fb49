/*
 * Drives the picking of linear dimension inputs on a cross-section cut, extending the general
 * linear dimension step so that a cloud point or a vector can also be picked. A cloud or vector
 * pick becomes a new point feature, which is extracted from the cut toy in the UI context, made
 * visible, and then moved into the input bucket of every dimension the holder function yields.
 * Object picks fall back to the base behaviour. The step chains into a second-end step and, when
 * repeating, into a fresh add-dimension, show-properties and pick sequence that shares one toy
 * holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class SelectLinearDimensionInputsForCrossSectionStep : SelectLinearDimensionInputsStep
    {
        /// <summary>
        /// Invoked on each access, so the targeted pane follows whatever the supplied function
        /// returns at that moment.
        /// </summary>
        private readonly Func<IGraphicsPaneViewModel> _paneVmFunc;



        public SelectLinearDimensionInputsForCrossSectionStep(IFacade facade, Func<IEnumerable<LinearDimensionFeatureToy>> dimensionHolder, Func<IGraphicsPaneViewModel> paneVmFunc, Func<string> promptText, bool firstEnd, bool repeating, List<LinearDimensionFeatureToy> dimsCreated) : base(facade, dimensionHolder, promptText, firstEnd, repeating, dimsCreated)
        {
            _paneVmFunc = paneVmFunc;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectLinearDimensionInputsForCrossSectionStep(Facade, _dimensionHolder, _paneVmFunc, _promptText, _firstEnd, _repeating, _dimensionsCreated);
        }

        public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel => _paneVmFunc.Invoke();

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CloudComponent | SelectionManager.SelectionModes.VectorComponent;


        protected override bool IsSelectable(CloudSelection cloudSelection)
        {
            return true;
        }

        protected override bool IsSelectable(VectorSelection vectorSelection)
        {
            return true;
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var modeFeatures = base.MouseClickSelectionFeatures;
                // Makes cloud picks come back as individual points, which AddOrMoveInputs relies
                // on when it reads the first picked point in world coordinates.
                modeFeatures.CloudSelectionReturnIndividualPoints = true;
                return modeFeatures;
            }
        }

        protected override void AddOrMoveInputs(List<object> selectedObjects)
        {
            List<Cubby> cubies = new List<Cubby>();
            // Only the first selected object is looked at. For a vector pick, the origin of the
            // vector at the first selected index becomes the point.
            if (selectedObjects[0] is CloudSelection cloudSelection)
            {
                var createdInput = CreatePointFeatureFromSelection(cloudSelection.SelectedPointsInWorld[0]);
                cubies.Add(createdInput);
            }
            else if (selectedObjects[0] is VectorSelection vecSelection)
            {
                var vectorToy = vecSelection.VectorToy;
                var createdInput = CreatePointFeatureFromSelection(vectorToy.Vectors[vecSelection.SelectedIndices.First()].Origin);
                cubies.Add(createdInput);
            }
            if (selectedObjects[0] is CloudSelection || selectedObjects[0] is VectorSelection)
            {
                // The same list holding the one new cubby is handed to each dimension's
                // MoveCommand, and each run is awaited before the next dimension starts.
                foreach (var dimension in _dimensionHolder())
                {
                    var input = dimension.GetInputBucket();
                    var moveCommand = new MoveCommand(Facade, cubies, input, false);
                    moveCommand.Run().Wait();
                }
            }
            else
            {
                base.AddOrMoveInputs(selectedObjects);
            }
        }

        protected override IPromptStep GetSecondStep()
        {
            return new SelectLinearDimensionInputsForCrossSectionStep(Facade, _dimensionHolder, _paneVmFunc, () => PromptingStrings.Pick_the_second_object_cloud_point_vector, false, _repeating, _dimensionsCreated) { IsCopy = true };
        }

        protected override List<IPromptStep> GetRepeatSteps()
        {
            // All three steps share this holder. AddToyStep stores the new dimension in it, and
            // the later lambdas read holder.Toy only when they are invoked, so they see that
            // dimension and not the empty holder.
            var holder = new ToyHolder<LinearDimensionFeatureToy>();
            return new List<IPromptStep>
            {
                new AddToyStep<LinearDimensionFeatureToy>(Facade, () =>
                {
                    var addDimension = new AddLinearDimensionFeatureCommand(Facade, Facade.UIContext?.GetToy()?.GetFirstHolderOfMe());
                    return addDimension;
                }, holder){IsCopy = true},
                new ShowToyPropertiesStep(Facade, () => holder.Toy.YieldList()){ IsCopy = true},
                new SelectLinearDimensionInputsForCrossSectionStep(Facade, () => holder.Toy.Yield(), _paneVmFunc, () => PromptingStrings.Pick_the_first_object_cloud_point_vector, true, _repeating, _dimensionsCreated){IsCopy = true}

            };
        }

        private Cubby CreatePointFeatureFromSelection(NVector3 selectedPoint)
        {
            PointToy createdPoint = new PointToy()
            {
                Point = selectedPoint,
                Name = "Pt1"
            };
            // The direct cast throws if the toy in the UI context is not a CrossSectionCutToy, so
            // this path needs a cross-section cut as the context toy.
            var addFeatureToCrosSection = new ExtractFeatureFromCrossSectionCommand(Facade, (CrossSectionCutToy)Facade.UIContext.GetToy(), createdPoint);
            addFeatureToCrosSection.Run().Wait();

            // The extracted feature is made visible before its cubby is returned for moving into
            // the dimension inputs.
            var vizClass = new SetVisibilityCommand(Facade, new HashSet<Toy> { addFeatureToCrosSection.FirstNewCubbyCreated.Data }, Interfaces.Data.VisibilityState.Visible);
            vizClass.Run().Wait();
            return addFeatureToCrosSection.FirstNewCubbyCreated;
        }
    }
}
