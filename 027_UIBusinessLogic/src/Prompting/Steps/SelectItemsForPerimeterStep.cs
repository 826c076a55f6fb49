/*
 * Collects inputs for a perimeter feature one pick at a time, from objects and from CAD, cloud and
 * mesh components. CAD hover feedback shows only while Shift is held, and a modifier change
 * refreshes the hover at once. Each pick goes to AddSelectionToPerimeterInput, which copies picked
 * toys into the feature's buckets or turns a picked spot into a new point toy. Because
 * RepeatAfterSelection is true, the step keeps prompting until cancelled. The feature is fetched
 * through a delegate at each pick rather than stored.
 */
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces;
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Commands;
using UI.Localization;
using System.Collections.Concurrent;
using System.Linq;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Logging;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Helpers;
using GARSALIA.Data;
using System.Runtime.CompilerServices;

namespace UI.BusinessLogic.Prompting.Steps
{
    public partial class SelectItemsForPerimeterStep : SelectionStep
    {
        /// <summary>
        /// Invoked at every selection, so each pick goes to whatever feature the delegate returns
        /// at that moment.
        /// </summary>
        private readonly Func<PerimeterFeature> _perimeterBuilderHolder;

        public SelectItemsForPerimeterStep(IFacade facade, Func<PerimeterFeature> perimeterBuilderHolder) : base(facade, () => PromptingStrings.SelectItemsForPerimeterPrompt)
        {
            _perimeterBuilderHolder = perimeterBuilderHolder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectItemsForPerimeterStep(Facade, _perimeterBuilderHolder);
        }

        // Step should be repeated after selection is performed.. basically a retry until the user cancels
        protected override bool RepeatAfterSelection => true;

        public override SelectionManager.SelectionModes AllowedSelectionModes => 
            SelectionManager.SelectionModes.Object |
            SelectionManager.SelectionModes.CADComponent |
            SelectionManager.SelectionModes.CloudComponent |
            SelectionManager.SelectionModes.MeshComponent;

        /// <summary>
        /// Ambiguous picks are resolved the same way in basic and advanced prompting.
        /// </summary>
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
            AmbiguityResolutionBehavior.AssumeConstructionActual;
        
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
            BasicPromptingBehaviors;

        /// <summary>
        /// Bitmask test: true whenever the Shift flag is set, whatever other modifiers are held.
        /// </summary>
        private bool ShiftIsDown => 
            (Facade.PromptingManager.CurrentModifierKeys & UI.Interfaces.UI.ModifierKeys.Shift) != 0;

        /// <summary>
        /// Without Shift, null is returned, so no hover result is produced for the CAD component.
        /// </summary>
        protected override object OnMouseEnter(CadComponentSelection candidate) => 
            ShiftIsDown
                ? base.OnMouseEnter(candidate)
                : null;

        /// <summary>
        /// Same Shift rule as on entry, also delegating to the base enter handler.
        /// </summary>
        protected override object OnMouseLoiter(CadComponentSelection candidate) => 
            ShiftIsDown
                ? base.OnMouseEnter(candidate)
                : null;

        /// <summary>
        /// Re-evaluates the item under the pointer, so pressing or releasing Shift shows or hides
        /// the CAD hover at once.
        /// </summary>
        public override void OnKeyboardModifierChanged() => 
            ResetMouseOverForCurrentItem();

        /// <summary>
        /// Cloud hits return individual points and mesh hits snap to the closest vertex, so
        /// component picks yield a single position.
        /// </summary>
        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var features = base.MouseOverSelectionFeatures;
                features.CloudSelectionReturnIndividualPoints = true;
                features.MeshGetClosestVertex = true;
                return features;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var features = base.MouseClickSelectionFeatures;
                features.CloudSelectionReturnIndividualPoints = true;
                features.MeshGetClosestVertex = true;
                return features;
            }
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection) => true;

        /// <summary>
        /// Perimeters are accepted for the perimeters bucket. Any other toy is accepted only if it
        /// reduces to a point or has a length.
        /// </summary>
        protected override bool IsSelectable(Toy toy)
        {
            if(toy is PerimeterToy || toy is PerimeterFeature)
            {
                return true;
            }
            
            return toy is IPointReducible || toy is ILength;
        }

        protected override bool IsSelectable(CloudSelection cloudSelection) => true;

        protected override bool IsSelectable(MeshSelection meshSelection) => true;

        /// <summary>
        /// Adds the picked item to the perimeter feature: perimeters go to its perimeters bucket,
        /// other items to its inputs; a picked spot (a point, or a point on CAD, cloud or mesh)
        /// becomes a new point in the inputs. The command is started and not awaited.
        /// </summary>
        public static void AddSelectionToPerimeterInput(IFacade facade, PerimeterFeature perimeter, object selected, GraphicalSelectionMethod selMethod)
        {
            if (selected is IToyViewModel tvm)
            {
                var toy = tvm.GetToy();
                // Example: picking a PerimeterFeature sends it to the perimeters bucket, while
                // picking a point toy sends it to the inputs bucket.
                var bucket = toy is PerimeterToy or PerimeterFeature ? perimeter.GetPerimetersBucket() : perimeter.GetInputsBucket();
                // The copy is of the toy's first holder, not the toy itself. Returning here keeps
                // view-model picks out of the point path below.
                _ = new CopyCommand(facade, toy.GetFirstHolderOfMe().Yield(), bucket).Run();
                return;
            }

            // Any type not listed maps to NVector3.Invalid and is dropped by the validity check.
            var point = selected switch
            {
                NVector3 pt => pt,
                CadComponentSelection cad => cad.ComponentInfo.SelectedPointOnModel,
                CloudSelection cloud => cloud.SelectedPoint,
                MeshSelection mesh => mesh.SelectedPoint,
                _ => NVector3.Invalid,
            };
            if (!point.IsValid())
                return;

            var inputs = perimeter.GetInputsBucket();
            // The cubby is built once, outside the lambdas, so do and undo act on the same
            // instance.
            var cubby = new Cubby(new PointToy { Point = point, Name = Strings.Point });
            var cmd = new GenericCommand(facade);
            cmd.OnDo = () =>
            {
                inputs.AddChildAugmentToyNameIfNeeded(cubby);
                // The inputs bucket is marked dirty in the compute engine after the new point is
                // added.
                facade.Building.ComputeEngine.MarkDirty(inputs, false);
            };
            // Undo removes exactly the cubby that OnDo added.
            cmd.OnUndo = () => facade.Building.RemoveCubby(cubby);
            _ = cmd.Run();
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource, GraphicalSelectionMethod selMethod)
        {
            // Only the first selected object is used; any others are ignored.
            var selectedObj = selectedObjects.First();

            // fire and forget... this is a void function..
            AddSelectionToPerimeterInput(Facade, _perimeterBuilderHolder.Invoke(), selectedObj, selMethod);
            return null;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Confirming with nothing picked returns no follow-up steps.
            return null;
        }
    }
}
