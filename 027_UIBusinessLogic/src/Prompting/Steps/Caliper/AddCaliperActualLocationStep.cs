/*
 * Lets the user pick where one caliper pad sits on an actual object, either a point toy that
 * belongs to a point group or a point in a cloud that is neither a color cloud nor planar-offset.
 * Hovering hands the candidate to the base class, which stores a pending pad point on the caliper
 * toy and remembers the toy that point came from. A click commits that preview: the pending point
 * becomes a reference point in the pad's reference bucket, and the remembered toy is copied into
 * the pad's actual bucket. The first-pad flag chooses which pad's buckets and pending point are
 * used throughout.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps.Caliper
{
    public class AddCaliperActualLocationStep : AddCaliperLocationStepBase
    {
        /// <summary>
        /// Bucket that receives the reference point; the second pad's bucket is used when _firstPad
        /// is false.
        /// </summary>
        private InputBucket GetReferenceInputBucket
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

        /// <summary>
        /// Bucket that receives the copy of the toy the hovered point came from.
        /// </summary>
        private InputBucket GetActualInputBucket
        {
            get
            {
                if (!_firstPad)
                {
                    return _caliperHolder.Toy.GetSecondPadActualBucket();
                }
                return _caliperHolder.Toy.GetFirstPadActualBucket();
            }
        }

        /// <summary>
        /// The prompt text is passed as a delegate over the captured flag, so the base builds the
        /// first-pad or second-pad text when it needs it.
        /// </summary>
        public AddCaliperActualLocationStep(IFacade facade, ToyHolder<CaliperFeatureToy> caliperHolder, bool firstPad)
            : base(facade, caliperHolder, firstPad, () => firstPad ? PromptingStrings.Pick_first_pad_actual_location : PromptingStrings.Pick_second_pad_actual_location) { }

        /// <summary>
        /// The copy shares the same holder and flag, so both steps act on the same caliper toy.
        /// </summary>
        protected override IPromptStep OnMakeCopy()
        {
            return new AddCaliperActualLocationStep(Facade, _caliperHolder, _firstPad);
        }

        /// <summary>
        /// Object picks reach IsSelectable(Toy) and cloud component picks reach
        /// IsSelectable(CloudSelection).
        /// </summary>
        public override SelectionManager.SelectionModes AllowedSelectionModes =>
            SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CloudComponent;

        public override SelectionModeFeatures MouseGeomSelectionFeatures
        {
            get { return new SelectionModeFeatures { Enabled = false }; }
        }

        /// <summary>
        /// Mouse moves are delivered in object mode too, so the hover handlers can keep rebuilding
        /// the preview from the latest mouse point.
        /// </summary>
        public override bool SendMouseMoveEventsInObjectMode
        {
            get { return true; }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                // Point selection is off while hovering but turned on for clicks below.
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
                // CAD clicks use exact geometry for the point and normal, and cloud clicks return
                // individual points.
                features.SelectedPointAndNormalOnCADModelUseExactGeometry = true;
                features.PointSelection = true;
                features.CloudSelectionReturnIndividualPoints = true;
                return features;
            }
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Removes only the first child that holds a PointToyBase; other children stay, and
            // nothing happens when there is none.
            var childCubby = GetReferenceInputBucket.Children.FirstOrDefault(c => c.GetToy() is PointToyBase);
            if (childCubby != null)
            {
                var deleteCommand = new UI.BusinessLogic.Commands.DeleteCommand(
                    Facade, childCubby.Yield(), Commands.DeletionMode.Default);
                deleteCommand.Run().Wait();
            }
            return null;
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Loose point toys are rejected; for point picks the base uses the point group as the
            // reference toy.
            var pointToy = toy as PointToy;
            return pointToy != null && pointToy.GetPointGroup() != null;
        }

        protected override void OnMouseEnter(IToyViewModel candidate)
        {
            // Enter and loiter both rebuild the preview from the candidate and the last mouse
            // point, and leave clears it.
            GenerateHoverGraphics(new List<object> { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLoiter(IToyViewModel candidate)
        {
            GenerateHoverGraphics(new List<object> { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLeave(IToyViewModel candidate)
        {
            ClearHoverGraphics();
        }

        protected override bool IsSelectable(CloudSelection cloudSelection)
        {
            // The offset test is an exact comparison with 0.0.
            return cloudSelection.Cloud.CloudType != CloudType.Color &&
                   cloudSelection.Cloud.PlanarOffset == 0.0;
        }

        protected override void OnMouseEnter(CloudSelection candidate)
        {
            GenerateHoverGraphics(new List<object> { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLoiter(CloudSelection candidate)
        {
            GenerateHoverGraphics(new List<object> { candidate }, TargetedGraphicsPaneViewModel.LastMousePoint);
        }

        protected override void OnMouseLeave(CloudSelection candidate)
        {
            ClearHoverGraphics();
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // The click commits whatever the last hover stored; selectedObjects is not read here.
            var toy = _caliperHolder.Toy.GetCaliperToy();
            PointGeometry pt = _firstPad ? toy.PendingStartPoint : toy.PendingEndPoint;
            // Both values are captured before ClearHoverGraphics, which nulls the reference toy
            // and this pad's pending point.
            var reference = _pendingReferenceToy;
            ClearHoverGraphics();
            // No pending point means nothing was previewed, so nothing is written.
            if (pt == null)
                return null;

            // The pending point becomes a reference point in the reference bucket, not the
            // selected toy itself.
            var setLocationCmd = new SetCaliperLocationCommand(Facade, GetReferenceInputBucket, new PointToyBase
            {
                Point = pt.GetReduciblePoint(),
                Name = PromptingStrings.Reference_Point,
            });
            setLocationCmd.Run().Wait();

            // The source toy's first holder is copied into the actual bucket without intersecting
            // with the cloud selection.
            var cmd = new UI.BusinessLogic.Commands.CopyCommand(Facade, reference.GetFirstHolderOfMe().Yield(), GetActualInputBucket, intersectWithCloudSelection: false);
            cmd.Run().Wait();

            return null;
        }
    }
}
