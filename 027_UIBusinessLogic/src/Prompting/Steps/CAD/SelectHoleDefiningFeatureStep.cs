/*
 * Prompting step where the user picks a circle or cylinder that defines a hole. Holes of matching
 * size are then extracted from the faces already held in a CadFacesHolder. The pick may be an
 * existing toy, or a CAD sub-entity whose circle or cylinder geometry is wrapped in a new toy.
 * Either way, the result is stored in the shared ToyHolder for later steps to read. The step
 * completes at once, without prompting, when the faces holder has no selection.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Graphics;

namespace UI.BusinessLogic.Prompting.Steps.CAD
{
    public class SelectHoleDefiningFeatureStep : SelectionStep
    {
        /// <summary>
        /// Shared with the code that created the step; receives the chosen defining toy.
        /// </summary>
        private readonly ToyHolder<PhysicalToy> _definingToy;
        /// <summary>
        /// The faces the hole extraction searches; they must be selected before this step begins.
        /// </summary>
        private readonly CadFacesHolder _facesHolder;
        /// <summary>
        /// The 0.05 fraction used to widen the radius and length into search windows.
        /// </summary>
        private readonly double _tolPercent = 5.0 / 100.0;


        public SelectHoleDefiningFeatureStep(IFacade facade, CadFacesHolder faceHolder, 
            ToyHolder<PhysicalToy> toyHolder)
            : base(facade, () => PromptingStrings.SelectHoleDefiningFeaturePrompt)
        {
            _definingToy = toyHolder;
            _facesHolder = faceHolder;
        }

        protected override void OnBegin()
        {
            base.OnBegin();
            if (!_facesHolder.Selection.Any())
            {
                // With no faces to search, the step completes with null instead of waiting for a
                // pick.
                StepComplete(null);
            }
        }

        protected override IPromptStep OnMakeCopy()
        {
            // The copy shares both holders, so writes from either instance land in the same
            // objects.
            return new SelectHoleDefiningFeatureStep(Facade, _facesHolder, _definingToy);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CADComponent; }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get { return AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions; }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get { return AmbiguityResolutionBehavior.AssumeConstructionNominal; }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var features = base.MouseOverSelectionFeatures;
                // Hover turns off point picks, turns on geometry extraction with slot search off,
                // and does not ignore CAD edges.
                features.PointSelection = false;
                features.GeomExtract = true;
                features.GeomExtractSlotSearch = false;
                features.IgnoreCADEdges = false;
                return features;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            // Clicks use exactly the hover settings.
            get { return MouseOverSelectionFeatures; }
        }

        public override SelectionModeFeatures MouseGeomSelectionFeatures
        {
            get
            {
                var features = base.MouseGeomSelectionFeatures;
                // Geometry-mode selection ignores CAD edges and picks only visible geometry.
                features.PointSelection = false;
                features.IgnoreCADEdges = true;
                features.GeomSelectOnlyVisible = true;
                return features;
            }
        }

        protected override bool IsSelectable(Toy toy)
        {
            return toy is CircleToy || toy is CylinderToy;
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // When ExtractResults is null, g is null and the component cannot be selected.
            var g = cadSelection.ComponentInfo.SubEntity.Entity.ExtractResults?.SelectionGeometry;

            return g is Circle || g is Cylinder;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selected object is used.
            var toyVm = selectedObjects.FirstOrDefault() as IToyViewModel;
            if (toyVm != null)
            {
                // A toy that is not a PhysicalToy sets the holder to null, and then nothing is
                // extracted.
                _definingToy.Toy = toyVm?.GetToy() as PhysicalToy;
            }
            else
            {
                var compSel = selectedObjects.FirstOrDefault() as CadComponentSelection;
                if (compSel != null)
                {
                    // For a CAD pick, circle geometry is tried before cylinder; any other geometry
                    // leaves the holder's previous toy in place.
                    var circlePrim = compSel.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry as Circle;
                    if (circlePrim != null)
                    {
                        _definingToy.Toy = new CircleToy { CircleGeom = circlePrim };
                    }
                    else
                    {
                        var cylinderPrim = compSel.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry as Cylinder;
                        if (cylinderPrim != null)
                        {
                            _definingToy.Toy = new CylinderToy() { CylinderGeom = cylinderPrim };
                        }
                    }
                }
            }


            var circleToy = _definingToy.Toy as CircleToy;
            if (circleToy != null)
            {
                // The diameter window is 2r plus or minus 5% of r; for example, r = 10 gives a
                // tolerance of 0.5 and a window of 19.5 to 20.5.
                var tol = circleToy.Radius*_tolPercent;
                var cmd = new ExtractManyHolesFromCadCommand(Facade, _facesHolder,
                    true, circleToy.Radius*2.0 - tol, circleToy.Radius*2.0 + tol,
                    false, 0, 0, 0, 0);
                // The extraction is waited on synchronously, so the step blocks until it finishes.
                cmd.Run().Wait();
            }
            else
            {
                var cylinderToy = _definingToy.Toy as CylinderToy;
                if (cylinderToy != null)
                {
                    // For a cylinder, the diameter window is 2r ± 5% of r and the length window is
                    // L ± 5% of L. For example, r = 4 and L = 20 give 7.8–8.2 and 19–21.
                    var tolRad = (cylinderToy.Radius*_tolPercent);
                    var tolLen = (cylinderToy.Length*_tolPercent);
                    var cmd = new ExtractManyHolesFromCadCommand(Facade, _facesHolder,
                        false, 0, 0,
                        true, cylinderToy.Radius*2.0 - tolRad, cylinderToy.Radius*2.0 + tolRad,
                        cylinderToy.Length - tolLen, cylinderToy.Length + tolLen);
                    cmd.Run().Wait();
                }
            }
            // No follow-up steps are returned.
            return null;
        }
    }
}
