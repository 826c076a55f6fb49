/*
 * Lets the user choose feature comparisons, meaning toys that implement IResiduals, as alignment
 * inputs, either from existing toys or from CAD picks, with multiple selection allowed. While the
 * user grows an additive selection, a lone CAD pick is extracted into a construction at once. The
 * CAD pick is then swapped in the selection for the new construction's view model. On final
 * selection, the selected toys are copied and any CAD picks still in the list are extracted, all
 * into the input bucket returned by the delegate and with sweeps blocked.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;

namespace UI.BusinessLogic.Prompting;

public class AddRelationshipAlignmentInputStep : SelectionStep
{
    /// <summary>
    /// The delegate is invoked for each duplicate check and once per OnSelected, so the current
    /// bucket is used each time.
    /// </summary>
    private readonly Func<InputBucket> _inputBucketFunc;

    public AddRelationshipAlignmentInputStep(IFacade facade,
                                             Func<InputBucket> inputBucketFunc) : base(facade,
                                                                                       () =>
                                                                                       {
                                                                                           return PromptingStrings
                                                                                              .Select_Features_Comparisons_for_Alignment_;
                                                                                       })
    {
        _inputBucketFunc = inputBucketFunc;
    }

    /// <summary>
    /// The user can gather several picks, which reach OnSelected together as one list.
    /// </summary>
    public override bool AllowMultipleSelection => true;

    /// <summary>
    /// Both prompting modes resolve ambiguous picks toward constructions.
    /// </summary>
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
    {
        get
        {
            return AmbiguityResolutionBehavior.AssumeConstructions;
        }
    }

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
    {
        get
        {
            return AmbiguityResolutionBehavior.AssumeConstructions;
        }
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes
    {
        get
        {
            return SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CADComponent;
        }
    }

    public override SelectionModeFeatures MouseOverSelectionFeatures
    {
        get
        {
            var selectionModeFeatures = base.MouseOverSelectionFeatures;

            // For Mouse over , allow constructions to be detected on the edges
            selectionModeFeatures.GeomExtract           = true;
            selectionModeFeatures.GeomExtractSlotSearch = true;

            return selectionModeFeatures;
        }
    }

    public override SelectionModeFeatures MouseClickSelectionFeatures
    {
        get
        {
            var selectionModeFeatures = base.MouseClickSelectionFeatures;

            // For Mouse Click, allow constructions to be detected on the edges
            selectionModeFeatures.GeomExtract           = true;
            selectionModeFeatures.GeomExtractSlotSearch = true;

            return selectionModeFeatures;
        }
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new AddRelationshipAlignmentInputStep(Facade, _inputBucketFunc);
    }

    /// <summary>
    /// Every CAD component is accepted. Its conversion happens later, in OnIntermediateSelection or
    /// OnSelected.
    /// </summary>
    protected override bool IsSelectable(CadComponentSelection cadSelection)
    {
        return true;
    }

    protected override bool IsSelectable(Toy toy)
    {
        // Only toys implementing IResiduals can be picked.
        if (toy is not IResiduals)
        {
            return false;
        }

        // Don't allow duplicates
        return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_inputBucketFunc.Invoke()
                                                                                           .YieldList(),
                                                                           toy);
    }

    /// <summary>
    /// As async void, this method cannot be awaited by its caller, so the extraction and
    /// reselection below can finish after the call has returned.
    /// </summary>
    public override async void OnIntermediateSelection(List<object> selectedObjects, SelectionSource source,
                                                       bool isAdditive)
    {
        // When the selection is not additive, nothing is converted.
        if (!isAdditive)
        {
            return;
        }

        // Convert whatever user selected (CAD or PT, etc), to constructions immediately
        if (selectedObjects.Count == 1)
        {
            var selection = selectedObjects[0];
            // Objects that are not CAD picks pass through unchanged. When more than one object is
            // selected, nothing is converted here, and all of them are left for OnSelected.
            if (selection is ICadComponentSelection cadComponentSelection)
            {

                // Entities whose extraction yielded geometry are extracted as that geometry; the
                // rest fall back to symbolic CAD extraction.
                var geomSelection = cadComponentSelection.ComponentInfo.SubEntity.Entity.ExtractResults.GotGeometry;

                CreateConstructionFromPhysicalToyExtractCommand extractCmd;
                if (geomSelection)
                {
                    extractCmd = new CreateConstructionFromPhysicalToyExtractCommand(Facade,
                                                                                     cadComponentSelection.YieldList(),
                                                                                     Facade.Building.DataNode,
                                                                                     CadExtractionMode.PrimitiveGeometry)
                    {
                        BlockSweeps = true
                    };
                }
                else
                {
                    extractCmd = new CreateConstructionFromPhysicalToyExtractCommand(Facade,
                                                                                     cadComponentSelection.YieldList(),
                                                                                     Facade.Building.DataNode,
                                                                                     CadExtractionMode.SymCAD)
                    {
                        BlockSweeps = true
                    };
                }

                // Awaiting the run ensures it has finished before NewConstruction is read.
                await extractCmd.Run();

                // If extraction produced no construction, the CAD pick stays selected and reaches
                // OnSelected, where it is extracted again as primitive geometry.
                if (extractCmd.NewConstruction != null)
                {
                    // The CAD pick is removed first, so the selection ends up holding the new
                    // construction in its place rather than both.
                    Facade.SelectionManager.RemoveFromComponentSelection(((IComponentSelection)cadComponentSelection).YieldList(),
                                                                         source,
                                                                         GraphicalSelectionMethod.LeftClick);

                    // The view model wrapping the new construction's holder cubby is fetched and
                    // then added to the selection as a mouse pick.
                    var cubbyVm =
                        Facade.ViewModelManager.WaitForCubbyToBeWrapped(extractCmd.NewConstruction
                                                                                 .GetFirstHolderOfMe());
                    await Facade.SelectionManager.AddToSelection(cubbyVm, SelectionSource.Mouse);
                }
            }
        }
    }

    public override bool UndoOneCommandAtATime => true;

    /// <summary>
    /// Selected objects are split into toy view models, whose toys are copied, and everything else.
    /// Everything else is cast directly to CadComponentSelection, so it must be one.
    /// </summary>
    protected override IEnumerable<IPromptStep> OnSelected(List<object>   selectedObjects,
                                                           SelectionSource selectionSource)
    {
        // The bucket is fetched once, so the copy and the extraction both target the same bucket.
        var inputs = _inputBucketFunc.Invoke();

        List<Toy>                 constructionsToCopy = new();
        List<ICadComponentSelection> cadToConvert     = new();

        foreach (var selectedObject in selectedObjects)
        {
            if (selectedObject is IToyViewModel toyVm)
            {
                constructionsToCopy.Add(toyVm.GetToy());
            }
            else
            {
                cadToConvert.Add((CadComponentSelection)selectedObject);
            }

        }

        if (constructionsToCopy.Any())
        {
            var cubbiesToCopy = constructionsToCopy.Select(t => t.GetFirstHolderOfMe())
                                                      .ToList();

            // The first holder cubby of each selected toy is copied into the bucket in a single
            // command. Wait makes it finish before the CAD extraction starts.
            new CopyCommand(Facade, cubbiesToCopy, inputs, false)
            {
                BlockSweeps = true
            }.Run()
             .Wait();
        }

        if (cadToConvert.Any())
        {
            // All remaining CAD picks are extracted as primitive geometry in one command. The new
            // constructions are held by the bucket's first holder.
            new CreateConstructionFromPhysicalToyExtractCommand(Facade,
                                                                cadToConvert,
                                                                Facade.Building.DataNode,
                                                                CadExtractionMode.PrimitiveGeometry,
                                                                null, //possibleConstructionName
                                                                inputs.GetFirstHolderOfMe(),
                                                                -1,
                                                                false,
                                                                false,
                                                                false)
            {
                BlockSweeps = true
            }.Run().Wait();
        }

        // No follow-up steps are returned.
        return null;
    }
}
