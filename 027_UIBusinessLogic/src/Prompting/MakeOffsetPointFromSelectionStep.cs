/*
 * A repeating selection step that creates offset points. While the user hovers over toys or CAD
 * sub-entities, a translucent preview point shows where the new point would go, and each click
 * runs a command that creates a point at the preview's position. The point group returned by the
 * first command is remembered and passed to later commands, so successive points go into the same
 * group. The preview point and its view model are built once in OnBegin, carried over by
 * OnMakeCopy, and their graphics are removed in OnCleanup.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using Color = System.Drawing.Color;

namespace UI.BusinessLogic.Prompting;

public partial class MakeOffsetPointFromSelectionStep : SelectionStep
{
    /// <summary>
    /// The view model holds the user's choices: direction mode, signed offset distance, point mode,
    /// destination, and the name shown for the hovered item.
    /// </summary>
    private readonly CreateOffsetPointsViewModel _vm;

    /// <summary>
    /// Null until the first command runs. After that it holds the group that command returned,
    /// which is passed to every later command.
    /// </summary>
    private PointGroupToy _pointGroupToyForNewPoints;
    private IToyViewModel _offsetPreviewPointVm;
    /// <summary>
    /// A single preview point whose Point is moved on each hover. That position is what the create
    /// command receives.
    /// </summary>
    private PointToy _previewPoint;

    public MakeOffsetPointFromSelectionStep(IFacade facade, CreateOffsetPointsViewModel vm) : base(facade, () => PromptingStrings.OffsetPointsPrompt)
    {
        _vm = vm;
    }

    protected override IPromptStep OnMakeCopy()
    {
        // Carrying over the preview objects and the point group lets a copy keep the same preview
        // and keep adding to the same group. OnBegin then skips building a new preview.
        MakeOffsetPointFromSelectionStep newStep = new MakeOffsetPointFromSelectionStep(Facade, _vm);
        newStep.ToysToExcludeFromGhosting.AddRange(ToysToExcludeFromGhosting);
        newStep._pointGroupToyForNewPoints = _pointGroupToyForNewPoints;
        newStep._previewPoint = _previewPoint;
        newStep._offsetPreviewPointVm = _offsetPreviewPointVm;
        return newStep;
    }

    protected override void OnCleanup()
    {
        // Removes the preview graphics and lets the preview point be ghosted again. Points created
        // by the commands stay excluded.
        TargetedGraphicsPaneViewModel.GraphicsPane.RemoveGraphicsForObjects(_offsetPreviewPointVm.Yield());
        ToysToExcludeFromGhosting.Remove(_previewPoint);
        base.OnCleanup();
    }

    protected override void OnBegin()
    {
        // Only a step with no preview builds one. Copies already have it, so the graphics stay
        // tied to a single view model.
        if (_previewPoint == null)
        {
            // White with alpha 128 out of 255, so the preview is about half transparent.
            _previewPoint = new PointToy() { ObjectColor = Color.FromArgb(128, 255, 255, 255) };
            _offsetPreviewPointVm = ToyViewModelFactory.CreateNewToyVm(_previewPoint, Facade);
            _offsetPreviewPointVm.VisibilityState = VisibilityState.SelectionHighlight;
            // The preview cannot be picked itself, and it is excluded from ghosting like the
            // points this step creates.
            _offsetPreviewPointVm.IsSelectable = false;
            _offsetPreviewPointVm.IsGraphicallyHighlighted = true;
            ToysToExcludeFromGhosting.Add(_previewPoint);
        }
        base.OnBegin();
    }

    /// <summary>
    /// Both whole toys and CAD sub-entities can be picked. CAD picks go through the
    /// CadComponentSelection overloads.
    /// </summary>
    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object | SelectionManager.SelectionModes.CADComponent;

    public override SelectionModeFeatures MouseOverSelectionFeatures
    {
        get
        {
            // Geometry extraction with slot search is enabled for both hover and click. The CAD
            // overloads rely on this, because they read ExtractResults.SelectionGeometry from the
            // sub-entity.
            var s = base.MouseOverSelectionFeatures;
            s.GeomExtract = true;
            s.GeomExtractSlotSearch = true;
            return s;
        }
    }

    public override SelectionModeFeatures MouseClickSelectionFeatures
    {
        get
        {
            var s = base.MouseClickSelectionFeatures;
            s.GeomExtract = true;
            s.GeomExtractSlotSearch = true;
            return s;
        }
    }

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

    /// <summary>
    /// The step runs again after each pick, so many points can be made in one session.
    /// </summary>
    protected override bool RepeatAfterSelection => true;

    protected override bool IsSelectable(Toy toy)
    {
        // Accepts only valid physical toys that reduce to a point. In FromSelection mode the toy
        // must also give a valid direction, because the offset is taken along it.
        if (!(toy is IPointReducible pt && pt is PhysicalToy { Valid: true }))
        {
            return false;
        }
        if (_vm.OffsetDirectionMode == CreateOffsetPointsViewModel.OffsetDirectionModes.FromSelection)
        {
            return toy is IDirection g && g.GetDirection().IsValid();
        }

        return true;
    }

    protected override void OnMouseEnter(IToyViewModel toyViewModel)
    {
        // The ambiguity transformer may turn one hovered toy into several candidates. The preview
        // is shown only when exactly one valid physical toy remains; with two candidates, for
        // example, it is cleared.
        var ts = AmbiguityResolver.PreSelectionTransformer(toyViewModel.GetToy()).Where(t => t is PhysicalToy { Valid: true });
        if (ts.Count() == 1)
        {
            UpdateOffsetPreviewPoint((PhysicalToy)ts.First(), ts.First().Name);
        }
        else
        {
            UpdateOffsetPreviewPoint(null, string.Empty);
        }
    }

    protected override void OnMouseLeave(IToyViewModel tvm)
    {
        UpdateOffsetPreviewPoint(null, string.Empty);
    }

    protected override bool IsSelectable(CadComponentSelection cadSelection)
    {
        // ExtractResults may be null, which makes info null. Null fails the IPointReducible test,
        // so the sub-entity is rejected.
        var info = cadSelection.ComponentInfo.SubEntity.Entity.ExtractResults?.SelectionGeometry;

        if (!(info is IPointReducible))
        {
            return false;
        }
        if (_vm.OffsetDirectionMode == CreateOffsetPointsViewModel.OffsetDirectionModes.FromSelection)
        {
            return info is IDirection g && g.GetDirection().IsValid();
        }

        return true;
    }

    protected override object OnMouseEnter(CadComponentSelection candidate)
    {
        // Turns the extracted geometry into a physical toy so that the same preview logic used for
        // toys can handle it.
        var cptToy = MetrologyBuilding.MakePhysicalToyFromGeometryBase(candidate.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry);
        // The label is the owning CAD toy's name when the owner is a CadToyViewModel, otherwise
        // the generic CAD string. The geometry's descriptive name follows in parentheses.
        string subEntityType = candidate.ComponentInfo.Ob is CadToyViewModel tvm ? tvm.Toy.Name : UI.Localization.Strings.CAD;
        UpdateOffsetPreviewPoint(cptToy, subEntityType + " (" + cptToy.DescriptiveName + ")");

        return candidate;
    }

    protected override void OnMouseLeave(CadComponentSelection cadInfo)
    {
        UpdateOffsetPreviewPoint(null, string.Empty);
    }

    /// <summary>
    /// Moves the preview point to the item's point offset by the signed distance along the chosen
    /// direction and shows the item's name; a null item hides the preview.
    /// </summary>
    private void UpdateOffsetPreviewPoint(PhysicalToy toy, string name)
    {
        // The name is set even when the preview is then hidden. OnSelected later passes this name
        // to the command.
        _vm.HighlightedToyName = name;
        if (toy is not IPointReducible reducible)
        {
            TargetedGraphicsPaneViewModel.GraphicsPane.RemoveGraphicsForObjects(_offsetPreviewPointVm.Yield());
            return;
        }

        var frame = Facade.Building.Converter.WorkingFrame;
        // The axis modes use the working frame's axes. Any other mode, such as FromSelection, uses
        // the toy's own direction, or Invalid when the toy has none.
        var dir = _vm.OffsetDirectionMode switch
        {
            CreateOffsetPointsViewModel.OffsetDirectionModes.AlongX => frame.GetXAxis(),
            CreateOffsetPointsViewModel.OffsetDirectionModes.AlongY => frame.GetYAxis(),
            CreateOffsetPointsViewModel.OffsetDirectionModes.AlongZ => frame.GetZAxis(),
            _ => toy is IDirection d ? d.GetDirection() : NVector3.Invalid,
        };
        var pt = reducible.GetReduciblePoint();
        // With direction (1,0,0) and a signed distance of -2, the point (10,0,0) gives (8,0,0).
        // With an invalid direction, the preview sits on the point itself.
        _previewPoint.Point = dir.IsValid() ? pt + dir * _vm.SignedOffsetDistanceInBuilding : pt;
        TargetedGraphicsPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(_offsetPreviewPointVm.Yield());
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
        // A toy pick refreshes the preview from the clicked toy, so the position and name match it
        // even without a prior hover. Any other pick uses the preview already set on hover.
        if (selectedObjects[0] is IToyViewModel ptTvm)
        {
            PhysicalToy physicalToy = (PhysicalToy)ptTvm.GetToy();
            UpdateOffsetPreviewPoint(physicalToy, physicalToy.Name);
        }

        // The command gets the preview position, the remembered group (null on the first run), and
        // the view model's mode, name and destination.
        var cmd = new MakeOffsetPointCommand(Facade, _previewPoint.Point, _pointGroupToyForNewPoints, _vm.OffsetPointMode, _vm.HighlightedToyName, _vm.OffsetFeatureDestination);
        cmd.Run().Wait();

        // Each created point is kept out of ghosting, and the returned group is stored for the
        // next pick.
        ToysToExcludeFromGhosting.Add(cmd.NewPointToyCreated);
        _pointGroupToyForNewPoints = cmd.PointGroupToy;

        return null;
    }
}
