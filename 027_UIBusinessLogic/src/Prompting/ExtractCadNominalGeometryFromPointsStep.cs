/*
 * Lets the user click several points on CAD faces. Each click is added, keyed by this step, to an
 * ExtractFeaturesUsingPointsModel, which holds a proxy physical toy built from those points. When
 * the prompt is confirmed with no selection, the model is cleaned up. Its proxy is then either
 * passed to the custom action or converted into a construction. Undo removes the point this step
 * added. With repeat set, confirmation returns a fresh step that starts a new point set and
 * carries over the ghosting exclusions.
 */
using System;
using System.Collections.Generic;
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;

namespace UI.BusinessLogic.Prompting;

public class ExtractCadNominalGeometryFromPointsStep : CompositeSelectionStep
{
    /// <summary>
    /// Either passed in or created on the first click. OnMakeCopy passes the current reference, so
    /// copies made after the model exists share it.
    /// </summary>
    private ExtractFeaturesUsingPointsModel _extractFeaturesUsingPointsModel;

    private readonly bool _repeat;
    private readonly Action<IEnumerable<PhysicalToy>> _customAction;

    public ExtractCadNominalGeometryFromPointsStep(IFacade                                facade,
                                                   bool                                   repeat,
                                                   Action<IEnumerable<PhysicalToy>>       customAction = null,
                                                   ExtractFeaturesUsingPointsModel extractFeaturesUsingPointsModel = null) : base(facade,
                                                                                                                                  () =>
                                                                                                                                  {
                                                                                                                                      return PromptingStrings
                                                                                                                                         .Click_to_lay_several_points_on_a_CAD_feature_to_extract;
                                                                                                                                  })
    {
        _repeat = repeat;
        _customAction = customAction;
        _extractFeaturesUsingPointsModel = extractFeaturesUsingPointsModel;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new ExtractCadNominalGeometryFromPointsStep(Facade,
                                                           _repeat,
                                                           _customAction,
                                                           _extractFeaturesUsingPointsModel);
    }

    /// <summary>
    /// Null until a model exists.
    /// </summary>
    public override HashSet<SelectionStep> GetAssociatedSteps()
    {
        return _extractFeaturesUsingPointsModel?.AssociatedSteps;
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
            selectionModeFeatures.SelectedPointAndNormalOnCADModelUseExactGeometry = true;

            return selectionModeFeatures;
        }
    }

    public override SelectionModeFeatures MouseClickSelectionFeatures
    {
        get
        {
            // Starts from the mouse-over features instead of the click features, so clicks use the
            // hover selection features.
            var selectionModeFeatures = base.MouseOverSelectionFeatures;

            selectionModeFeatures.PointSelection                        = false;
            selectionModeFeatures.SelectedPointAndNormalOnCADModelUseExactGeometry = true;
            return selectionModeFeatures;
        }
    }

    /// <summary>
    /// Every CAD component is accepted as a point source.
    /// </summary>
    protected override bool IsSelectable(CadComponentSelection cadSelection)
    {
        return true;
    }

    protected override object OnMouseEnter(CadComponentSelection candidate)
    {
        return GenerateMarkerForCadComponent(candidate);
    }

    protected override object OnMouseLoiter(CadComponentSelection candidate)
    {
        return GenerateMarkerForCadComponent(candidate);
    }

    /// <summary>
    /// The base undo runs first, then the model drops the point recorded for this step. Without a
    /// model, only the base undo happens.
    /// </summary>
    protected override void OnUndo()
    {
        base.OnUndo();
        _extractFeaturesUsingPointsModel?.RemovePoint(this);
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
        var cadComponentSelections = selectedObjects.Cast<CadComponentSelection>().ToList();

        // The existing model is kept when there is one, so every click in this step feeds the same
        // model.
        _extractFeaturesUsingPointsModel ??= new ExtractFeaturesUsingPointsModel(Facade,
                                                                           TargetedGraphicsPaneViewModel
                                                                              .GraphicsPane,
                                                                           null);

        // Only the first CAD selection in the list becomes a point.
        _extractFeaturesUsingPointsModel.AddPoint(cadComponentSelections.First(), this);

        return null;
    }

    public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
    {
        // With no model, or a model without a proxy, nothing is created and null is returned, even
        // when repeat is set.
        var proxy = _extractFeaturesUsingPointsModel?.ProxyPhysicalToy;
        _extractFeaturesUsingPointsModel?.CleanUp();

        if (proxy != null)
        {
            if (_customAction != null)
            {
                _customAction(proxy.Yield());
            }
            else
            {
                // Without a custom action, the proxy becomes a construction in the building's data
                // node. It is named with the next unique feature name when the feature name
                // control is enabled, and given a null name otherwise.
                var conversionCmd = new CreateConstructionFromPhysicalToyCommand(Facade,
                                                                                 Facade.Building.DataNode,
                                                                                 proxy,
                                                                                 Facade.ProjectionPlaneSelector.DataContext.NextFeatureNameControlIsEnabled
                                                                                  ? Facade.ProjectionPlaneSelector.DataContext.GetNextUniqueFeatureName()
                                                                                  : null);
                conversionCmd.Run().Wait();

                // The nominal, or computed nominal, of each new construction is added to
                // ToysToExcludeFromGhosting. A custom action adds nothing here.
                ToysToExcludeFromGhosting.AddRange(conversionCmd.NewCubbiesCreated
                                                                .Select(c => c.Data)
                                                                .OfType<Construction>()
                                                                .Select(cons => cons.GetNominalOrComputedNominal()));
            }

            if (_repeat)
            {
                // The new step gets neither the custom action nor the model. Only the repeat flag
                // and the ghosting exclusions carry over, so it builds a fresh model on its first
                // click and converts its proxy to a construction.
                var step = new ExtractCadNominalGeometryFromPointsStep(Facade, _repeat);
                step.ToysToExcludeFromGhosting.ReplaceWith(ToysToExcludeFromGhosting);
                step.IsCopy = true;
                return step.Yield();
            }
        }

        return null;
    }

    private object GenerateMarkerForCadComponent(CadComponentSelection candidate)
    {
        // Planes are also highlighted on the targeted pane. Every entity type gets a surface
        // marker as its preview.
        if (candidate.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Plane)
        {
            CadHelper.HighlightCad(candidate.ComponentInfo, TargetedGraphicsPaneViewModel.GraphicsPane);
        }

        return CadOperations.GenerateCadMarker(candidate, CadExtractionMode.SurfacePoints, LocationMarkerType.Surface);
    }
}
