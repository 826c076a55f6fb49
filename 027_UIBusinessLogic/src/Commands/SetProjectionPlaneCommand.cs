using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Points a set of constructions at one projection plane; undo re-syncs each construction to the
/// plane recorded in its mapping.
/// </summary>
public class SetProjectionPlaneCommand : CommandBase
{
    private readonly ConstructionHelper<PlaneToy> _newProjectionPlane;
    private BakeBehaviorCommand _bakeBehaviorCommand;
    public override Exception CanExecuteException
    {
        get
        {
            if (Toys.Any(t => t.Locked))
                return new
                    CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            return null;
        }
    }
    public override string Description { get; set; } = Strings.Set_Projection_Plane;
    public List<IMapProjectionPlane> ProjectionPlaneMappings { get; set; }

    public SetProjectionPlaneCommand(IFacade facade, PlaneToy newProjectionPlane, IEnumerable<Construction> toys) : base(facade)
    {
        var list = toys as IList<Construction> ?? toys.ToList();
        Toys = list;
        // The helper lets the plane be looked up again through its construction, so a rebuilt
        // plane is still found on redo.
        _newProjectionPlane = new ConstructionHelper<PlaneToy>(newProjectionPlane);
        NewProjectionPlane = _newProjectionPlane.Current;
    }

    public PlaneToy NewProjectionPlane
    {
        get;
        set;
    }

    public IList<Construction> Toys
    {
        get;
        set;
    }

    protected override bool Undoable
    {
        // With no constructions there is nothing to revert, so the command is not kept for undo.
        get { return Toys != null && Toys.Any(); }
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        //Make sure it's executable, otherwise we can fail instantly
        if (CanExecuteException != null) throw CanExecuteException;

        //So we have special case where we are setting all toys back to their "default" input
        //It's a slightly wonky way of doing it, but if we have no already projection plane,
        //and we set it to null, we will have no mappings, thus undo will just revert
        //the construction back to it's input plane
        if (!Toys.All(construction => construction.GetSingleInputPlane() == null) || _newProjectionPlane.Current != null)
        {
            // Mappings are kept from the first Do, so a redo does not record the already changed
            // planes as the state to return to.
            ProjectionPlaneMappings ??= ProjectionPlaneMapping.GetProjectionPlaneMappings(Toys);
            var saved = _newProjectionPlane.Current;
            Toys.ForEach(t => t.SetSingleInputPlane(saved));
            //Check to see if we should bake the wrap
            var construction = saved?.MyComputable as Construction;
            var af = construction?.Behavior as AutoFeatureBehavior;
            if (af != null)
            {
                //Wait for construction to inform us that it's non-invalid, so that our BakeBehaviorCommand can properly apply
                Facade.Building.ComputeEngine.WaitToFinishSweeping(construction);
                _bakeBehaviorCommand = new BakeBehaviorCommand(Facade, construction, af, af.SelectedBehavior);
            }
            else
            {
                _bakeBehaviorCommand = null;
            }
            if (_bakeBehaviorCommand != null)
                DoNestedCommand(_bakeBehaviorCommand, cancelToken);
            RequestDirtSweep();
            return;
        }
        
        //There were no changes
        LastResult = false;
    }
    public override void Undo()
    {
        var allResolved = true;
        foreach (var mapping in ProjectionPlaneMappings)
        {
            mapping.SyncProjectionPlane(Facade);
            // A mapping that fails to sync does not stop the rest from syncing.
            if (allResolved && !mapping.ProjectionPlanesSynced) allResolved = false;
        }

        _bakeBehaviorCommand?.Undo();
        RequestDirtSweep();
    }
}
