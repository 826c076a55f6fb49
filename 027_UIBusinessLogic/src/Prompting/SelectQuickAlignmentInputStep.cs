/*
 * Places measurement hardpoints for a quick alignment by clicking CAD spheres or cylinders. Each
 * click is extracted into the alignment's actual input bucket as a surface-point construction with
 * a marker. The clicked CAD toy is also copied into the nominal input bucket unless it is already
 * there. The alignment is read through the delegate at each selection, and the step repeats so
 * that several hardpoints can be placed.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class SelectQuickAlignmentInputStep : SelectionStep
{
    /// <summary>
    /// Invoked on each selection, so the buckets of the current alignment are used.
    /// </summary>
    private readonly Func<Alignment> _alignmentFunc;

    public SelectQuickAlignmentInputStep(IFacade facade,
                                         Func<Alignment> alignmentFunc) : base(facade,
                                                                               () =>
                                                                               {
                                                                                   return PromptingStrings
                                                                                      .Click_on_CAD_to_define_measurement_hardpoints;
                                                                               })
    {
        _alignmentFunc = alignmentFunc;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new SelectQuickAlignmentInputStep(Facade, _alignmentFunc);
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
            var selectionModeFeatures = base.MouseOverSelectionFeatures;

            selectionModeFeatures.PointSelection  = false;
            // Hover ignores CAD edges and does not use point selection.
            selectionModeFeatures.IgnoreCADEdges = true;

            return selectionModeFeatures;
        }
    }

    public override SelectionModeFeatures MouseClickSelectionFeatures
    {
        get
        {
            var selectionModeFeatures = base.MouseClickSelectionFeatures;

            // The click features add the exact-geometry flag, which the hover features do not set.
            selectionModeFeatures.PointSelection                        = false;
            selectionModeFeatures.SelectedPointAndNormalOnCADModelUseExactGeometry = true;
            selectionModeFeatures.IgnoreCADEdges                        = true;

            return selectionModeFeatures;
        }
    }

    protected override object OnMouseEnter(CadComponentSelection candidate)
    {
        // Hover and loiter both preview a point marker at the surface location.
        return CadOperations.GenerateCadMarker(candidate, CadExtractionMode.SurfacePoints, LocationMarkerType.Point);
    }

    protected override object OnMouseLoiter(CadComponentSelection candidate)
    {
        return CadOperations.GenerateCadMarker(candidate, CadExtractionMode.SurfacePoints, LocationMarkerType.Point);
    }

    protected override bool IsSelectable(CadComponentSelection cadSelection)
    {
        // Only sphere and cylinder entities can be clicked.
        return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Sphere
            || cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Cylinder;
    }

    protected override bool RepeatAfterSelection
    {
        get
        {
            return true;
        }
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object>   selectedObjects,
                                                           SelectionSource selectionSource)
    {
        var alignment = _alignmentFunc.Invoke();

        var md = alignment.GetActualInputBucket();

        // Only the first selected object is used, and it must be an ICadComponentSelection.
        var cadSelection = (ICadComponentSelection)selectedObjects[0];

        // Outside unit tests, a selection that the CAD helper already reports as a target is
        // ignored. In unit tests this check is skipped.
        if (!Globals.InUnitTest && Facade.CadHelper.ContainsTarget(cadSelection))
        {
            return null; // In case of Double click
        }

        // The construction is held by the actual bucket's first holder and named with the
        // Hardpoint label followed by 1 on every click.
        var newConstrunctionCmd = new CreateConstructionFromPhysicalToyExtractWithMarkerCommand(Facade,
                                                                                                cadSelection.YieldList(),
                                                                                                TargetedGraphicsPaneViewModel
                                                                                                   .GraphicsPane,
                                                                                                md
                                                                                                   .GetFirstHolderOfMe(),
                                                                                                CadExtractionMode.SurfacePoints,
                                                                                                PropertyStrings
                                                                                                   .Hardpoint + "1");
        // The clicked CAD toy is taken from the selection for the nominal copy below.
        var betweenCAD = (CADToy)cadSelection.Toy;
        newConstrunctionCmd.Run().Wait();
        
        var nominalMD = alignment.GetNominalInputBucket();
        // The check covers the nominal bucket's child toys and drill containers. For example,
        // clicking two cylinders of one CAD toy copies that toy only once.
        if (!nominalMD.GetChildToysAndDrillContainers()
                      .Contains(betweenCAD)) // We don't already have a duplicate
        {
            // The CAD toy's first holder cubby is copied into the nominal bucket and run with Wait
            // before returning.
            var copyCmd =
                new CopyCommand(Facade, betweenCAD.GetFirstHolderOfMe().Yield(), nominalMD, false);

            copyCmd.Run().Wait();
        }

        // No follow-up steps are returned.
        return null;
    }
}
