/*
 * Base for prompt steps that select CAD faces. It limits selection to CAD components, turns off
 * point selection and ignores CAD edges for both hover and click, and accepts a selection only
 * when its entity is a face. Derived steps decide whether several faces may be picked and what to
 * do with each new perimeter.
 */
using System;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting.Steps;

public abstract class SelectFacesForPerimetersStepBase : SelectionStep
{

    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.CADComponent;

    public override SelectionModeFeatures MouseOverSelectionFeatures
    {
        get
        {
            // Starts from the base step's features and changes only point selection and edge
            // handling.
            var features = base.MouseOverSelectionFeatures;
            features.PointSelection = false;
            features.IgnoreCADEdges = true;
            return features;
        }
    }

    public override SelectionModeFeatures MouseClickSelectionFeatures
    {
        get
        {
            var features = base.MouseClickSelectionFeatures;
            features.PointSelection = false;
            features.IgnoreCADEdges = true;
            return features;
        }
    }

    public abstract override bool AllowMultipleSelection { get; }

    protected override bool IsSelectable(CadComponentSelection cadSelection)
    {
        return cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Face;
    }

    protected SelectFacesForPerimetersStepBase(IFacade facade, Func<string> promptText) : base(facade, promptText)
    {
    }

    /// <summary>
    /// Always true for every derived step.
    /// </summary>
    protected bool Repeat => true;

    protected abstract void DoSomethingWithNewPerimeter(Perimeter perimeter);
}
