/*
 * Shared base for the frame wizard selection steps, each of which fills one input bucket of a
 * frame construction. Both the construction and the target bucket are supplied as delegates and
 * read at each use. The frame view model is refreshed when a step begins and when it is cleaned
 * up. Object picks pass straight through the preview. A CAD component pick is first extracted into
 * a new construction, and then its feature, nominal or actual view model is offered as the
 * selection. Subclasses narrow IsSelectable and call AddToBucket to copy a pick's holder into the
 * bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Graphics;
using UI.Interfaces.Graphics;

namespace UI.BusinessLogic.Prompting
{
    /// <summary>
    /// Base class for all prompting steps that are associated with the Frame Wizard.
    /// Selection is restricted to objects and CAD components.  CAD components are extracted and candidate
    /// constructions are generated from the extractions for selection.  Objects are used directly.
    /// </summary>
    public abstract class AddToFrameWizardStep : SelectionStep
    {
        /// <summary>
        /// Read on each use rather than cached; subclasses also build their bucket delegates from
        /// it.
        /// </summary>
        protected readonly Func<Construction> _frameConstructionFunc;
        /// <summary>
        /// Returns the bucket this step fills, for example the primary or origin bucket of the
        /// frame.
        /// </summary>
        protected readonly Func<InputBucket> _bucket;

        protected AddToFrameWizardStep(IFacade facade, Func<Construction> frameConstructionFunc, Func<InputBucket> bucketFunc, Func<string> promptText) : base(facade, promptText)
        {
            _frameConstructionFunc = frameConstructionFunc;
            _bucket = bucketFunc;
        }

        protected override void OnBegin()
        {
            base.OnBegin();

            var frameConstruction = _frameConstructionFunc();
            // With no frame construction there is nothing to refresh, and the step starts without
            // it.
            if (frameConstruction == null)
            {
                return;
            }

            // Blocks until the construction has a view model; the cast assumes that view model is
            // a FrameConstructionViewModel.
            var frameWizardViewModel = (FrameConstructionViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(frameConstruction);
            frameWizardViewModel.ProcessorRefresh();
        }

        protected override void OnCleanup()
        {
            base.OnCleanup();
            // Refreshes the frame view model again at cleanup, if one exists.
            _frameConstructionFunc().GetViewModel<FrameConstructionViewModel>(Facade)?.ProcessorRefresh();
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CADComponent; }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                var features = base.MouseOverSelectionFeatures;
                // Geometry extraction and slot search are enabled for hovering here and for
                // clicking below, so CAD picks come with extracted geometry.
                features.GeomExtract = true;
                features.GeomExtractSlotSearch = true;
                return features;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var features = base.MouseClickSelectionFeatures;
                features.GeomExtract = true;
                features.GeomExtractSlotSearch = true;
                return features;
            }
        }
        
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions;

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // A CAD pick is judged by turning its extracted selection geometry into a physical toy
            // and running the Toy checks on it. With no extraction result, the pick is not
            // selectable.
            var geom = cadSelection.ComponentInfo.SubEntity.Entity.ExtractResults?.SelectionGeometry;
            if (geom == null)
            {
                return false;
            }

            var toy = MetrologyBuilding.MakePhysicalToyFromGeometryBase(geom);
            return IsSelectable(toy);
        }

        protected override bool IsSelectable(Toy candidateToy)
        {
            // Rejects a toy, or its counterpart, that is already in the target bucket.
            if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_bucket().Yield(), candidateToy))
            {
                return false;
            }

            var frameConstruction = _frameConstructionFunc();
            //can't use self
            if (candidateToy == frameConstruction)
            {
                return false;
            }

            if (candidateToy is Instrument instrument)
            {
                // Instruments of the alignment two levels above the frame construction cannot be
                // picked.
                var alignment = frameConstruction.GetParent()?.GetParent() as Alignment;
                if (alignment != null && alignment.GetInstruments().Contains(instrument))
                {
                    return false;
                }
            }

            // Outputs computed by the frame construction itself are rejected; everything else that
            // got this far is accepted.
            return ((candidateToy as ICanBeComputableOutput)?.MyComputable != _frameConstructionFunc());
        }
        /// <summary>
        /// Builds the final selection list. View models are kept as they are, while each CAD pick
        /// is extracted into a new construction and then replaced by one of that construction's
        /// view models.
        /// </summary>
        protected override List<object> PreviewSelection(List<object> candidates, SelectionSource selectionSource)
        {
            List<object> selectedItems = new List<object>();

            foreach (var candidate in candidates)
            {
                if (candidate is IToyViewModel objectCandidate)
                {
                    selectedItems.Add(objectCandidate);
                }
                else if (candidate is ICadComponentSelection cadSelection)
                {
                    // Defaults to the feature itself; the user is asked to choose only when the
                    // construction-and-outputs behavior is active.
                    var targetType = SelectedType.Feature;
                    if (CurrentAmbiguityResolutionSetting == AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions)
                    {
                        // These three unsaved toys exist only to give the ambiguity prompt named
                        // choices, and the answer is matched to one of them by reference.
                        var featureNode = new Toy { Name = Strings.Feature };
                        var nominalNode = new Toy { Name = Strings.Nominal };
                        var actualNode = new Toy { Name = Strings.Actual };
                        var featureOptionVm = ToyViewModelFactory.CreateNewToyVm(featureNode, Facade);
                        var nominalOptionVm = ToyViewModelFactory.CreateNewToyVm(nominalNode, Facade);
                        var actualOptionVm = ToyViewModelFactory.CreateNewToyVm(actualNode, Facade);
                        var resolution = AmbiguityResolver.Solve(new List<IToyViewModel> { featureOptionVm, nominalOptionVm, actualOptionVm }, true);
                        var toyVm = resolution.Result;
                        // A null result makes the whole preview return null, which also discards
                        // any items already collected.
                        if (toyVm == null)
                        {
                            //User abort
                            return null;
                        }

                        if (toyVm == nominalOptionVm)
                        {
                            targetType = SelectedType.Nominal;
                        }
                        else if (toyVm == actualOptionVm)
                        {
                            targetType = SelectedType.Actual;
                        }
                    }
                    
                    // Extracts primitive geometry from this one CAD pick into the building's data
                    // node. Wait ensures the new construction exists before it is read.
                    var command =
                        new CreateConstructionFromPhysicalToyExtractCommand(Facade, 
                            cadSelection.YieldList(),
                            Facade.Building.DataNode,
                            CadExtractionMode.PrimitiveGeometry);

                    command.Run().Wait();
                    // Uses the first construction the command produced.
                    var newConstruct = command.NewConstructions.First();
                    // Waits for all three view models, although only the chosen one is added.
                    var featureVm = Facade.ViewModelManager.WaitForToyToBeWrapped(newConstruct);
                    var nominalVm = Facade.ViewModelManager.WaitForToyToBeWrapped(newConstruct.GetNominal());
                    var actualVm = Facade.ViewModelManager.WaitForToyToBeWrapped(newConstruct.GetActual());

                    switch (targetType)
                    {
                        case SelectedType.Feature:
                            selectedItems.Add(featureVm);
                            break;
                        case SelectedType.Nominal:
                            selectedItems.Add(nominalVm);
                            break;
                        case SelectedType.Actual:
                            selectedItems.Add(actualVm);
                            break;
                    }
                }
            }

            if (selectedItems.Any())
            {
                return selectedItems;
            }

            // An empty list is returned as null.
            return null;
        }
        
        private enum SelectedType
        {
            Feature,
            Nominal,
            Actual
        }

        protected void AddToBucket(SelectionSource a, InputBucket bucket, object selection)
        {
            // Copies the first holder of the selected view model's toy into the bucket in one
            // blocking command. The selection must be an IToyViewModel.
            var copyCommand = new CopyCommand(Facade, new List<Cubby>{((IToyViewModel)selection).GetToy().GetFirstHolderOfMe()}, bucket, false);
            copyCommand.Run().Wait();
        }
    }
    
}
