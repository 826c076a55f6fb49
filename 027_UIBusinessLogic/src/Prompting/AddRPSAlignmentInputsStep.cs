/*
 * Lets the user pick point-reducible features as RPS alignment inputs and adds each pick to the
 * input bucket that the supplied delegate returns. A pick can be an existing construction or a CAD
 * entity that is a sphere, a cylinder or has point-reducible extracted geometry. Existing
 * constructions are copied into the bucket through a CopyCommand. CAD picks are extracted into new
 * constructions held by the bucket's first holder, either as primitive geometry or as a
 * surface-point marker. The step asks to repeat after each selection, and it invokes the bucket
 * delegate on every check and command.
 */
using System;
using System.Collections.Generic;
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;

namespace UI.BusinessLogic.Prompting;

public class AddRPSAlignmentInputsStep : SelectionStep
{
    /// <summary>
    /// The delegate is invoked again for each duplicate check and each command, so the bucket's
    /// current content is always used. IsSelectable casts its result to InputBucket, so it must
    /// return one.
    /// </summary>
    private readonly Func<Toy> _bucket;

    public AddRPSAlignmentInputsStep(IFacade                         facade,
                                     Func<Toy> inputBucket) : base(facade, () => { return PromptingStrings.Select_features_for_RPS_alignment_; })
    {
        _bucket = inputBucket;
    }

    /// <summary>
    /// The copy keeps the same delegate, so it adds to the same bucket.
    /// </summary>
    protected override IPromptStep OnMakeCopy()
    {
        return new AddRPSAlignmentInputsStep(Facade,
                                             _bucket);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes
    {
        get
        {
            return SelectionManager.SelectionModes.Object
                 | SelectionManager.SelectionModes.CADComponent;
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

    /// <summary>
    /// Both prompting modes resolve ambiguous picks toward constructions, which fits
    /// IsSelectable(Toy) accepting only Construction toys.
    /// </summary>
    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
    {
        get
        {
            return AmbiguityResolutionBehavior.AssumeConstructions;
        }
    }

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
    {
        get
        {
            return AmbiguityResolutionBehavior.AssumeConstructions;
        }
    }

    /// <summary>
    /// True asks the base step to run again after each selection, so several inputs can be added in
    /// one prompt.
    /// </summary>
    protected override bool RepeatAfterSelection
    {
        get
        {
            return true;
        }
    }

    protected override bool IsSelectable(Toy toy)
    {
        // Any toy that is not a Construction is rejected at once, before the bucket is read.
        if (toy is not Construction construction)
        {
            return false;
        }

        // The check covers the construction itself and any counterpart or candidate of it already
        // in the bucket.
        if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(((InputBucket)_bucket.Invoke()).YieldList(), construction))
        {
            return false; // Don't allow duplicates
        }

        // The toy made from the construction's behavior is used only for this type test. A
        // construction whose geometry is not IPointReducible is rejected.
        var asConstruction = construction.Behavior.MakeToy() as IPointReducible;
        return asConstruction is not null;
    }

    protected override bool IsSelectable(CadComponentSelection cadSelection)
    {
        // Spheres and cylinders are accepted whatever their extraction results. Other entity types
        // are accepted only when ExtractResults exists and its selection geometry is
        // IPointReducible, so a missing ExtractResults yields false through the null-conditional.
        var entityType = cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity;
        switch (entityType)
        {
            case CADModelEntity.EntityType.Sphere:
            case CADModelEntity.EntityType.Cylinder:
                return true;
            default:
                return cadSelection.ComponentInfo.SubEntity.Entity.ExtractResults?.SelectionGeometry
                            is IPointReducible;
        }
    }
    
    /// <summary>
    /// Hover and loiter both show the preview from GenerateCadMarkerIfNotPointReducible.
    /// </summary>
    protected override object OnMouseEnter(CadComponentSelection candidate)
    {
        return GenerateCadMarkerIfNotPointReducible(Facade, candidate);
    }

    protected override object OnMouseLoiter(CadComponentSelection candidate)
    {
        return GenerateCadMarkerIfNotPointReducible(Facade, candidate);
    }

    /// <summary>
    /// The preview is the candidate itself when its extracted geometry is point-reducible.
    /// Otherwise it is a point marker at the hovered surface location. For example, a sphere
    /// without extraction results gets a marker.
    /// </summary>
    public static object GenerateCadMarkerIfNotPointReducible(IFacade             facade,
                                                              CadComponentSelection candidate)
    {
        if (candidate.ComponentInfo.SubEntity.Entity.ExtractResults?.SelectionGeometry
                is IPointReducible)
        {
            return candidate;
        }
        
        return CadOperations.GenerateCadMarker(candidate, CadExtractionMode.SurfacePoints, LocationMarkerType.Point);
    }
    

    protected override IEnumerable<IPromptStep> OnSelected(List<object>   selectedObjects,
                                                           SelectionSource selectionSource)
    {
        // Each selected object is handled in turn. A toy view model copies its toy's first holder
        // cubby into the bucket, a CAD selection goes through GetCommandForSelectedCAD, and any
        // other object is skipped because cmd stays null.
        foreach (var selected in selectedObjects)
        {
            ICommandBase cmd = null;
            if (selected is IToyViewModel toyViewModel)
            {
                var cubby = toyViewModel.GetToy().GetFirstHolderOfMe();
                cmd = new CopyCommand(Facade, new List<Cubby> { cubby }, _bucket.Invoke());
            }
            else if (selected is CadComponentSelection cadSelection)
            {
                cmd = GetCommandForSelectedCAD(cadSelection);
            }

            // Wait makes each command finish before the next object is handled.
            cmd?.Run().Wait();
        }

        // Null means no further steps are returned from the selection.
        return null;
    }

    private ICommandBase GetCommandForSelectedCAD(ICadComponentSelection selection)
    {
        // When the CAD helper already reports a target for this selection, no command is made and
        // OnSelected runs nothing for it.
        if (Facade.CadHelper.ContainsTarget(selection))
        {
            return null;
        }

        var asConstruction = selection.ComponentInfo.SubEntity.Entity.ExtractResults?.SelectionGeometry
                                 as IPointReducible;
        if (asConstruction is not null)
        {
            // Point-reducible geometry is extracted as a construction of that geometry; anything
            // else is extracted as a marker at the clicked location.
            return new CreateConstructionFromPhysicalToyExtractCommand(Facade,
                                                                       selection.YieldList(),
                                                                       Facade.Building.DataNode,
                                                                       CadExtractionMode.PrimitiveGeometry,
                                                                       null,
                                                                       _bucket.Invoke().GetFirstHolderOfMe());
        }
        else
        {
            // This branch is reached for entities without point-reducible extraction results,
            // including spheres and cylinders with null ExtractResults. The marker is laid on the
            // targeted graphics pane with surface points.
            return new CreateConstructionFromPhysicalToyExtractWithMarkerCommand(Facade,
                                                                                 selection.YieldList(),
                                                                                 TargetedGraphicsPaneViewModel
                                                                                    .GraphicsPane,
                                                                                 Facade.Building.DataNode,
                                                                                 CadExtractionMode.SurfacePoints,
                                                                                 null,
                                                                                 _bucket.Invoke()
                                                                                        .GetFirstHolderOfMe());
        }
        
    }
}
