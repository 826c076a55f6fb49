using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Switches the projection mode and plane, saves the mode as an application setting, and bakes an
/// auto feature behavior when the plane comes from one.
/// </summary>
public class SetProjectionModeSettingsCommand : CommandBase
{
    public override Exception CanExecuteException => null;
    public UI.Interfaces.Managers.ProjectionMode NewMode { get; }
    public PlaneToy NewToy { get; }

    /// <summary>
    ///  A list of mappings that determines of the new projection plane should be holding different construction
    /// </summary>
    public List<IMapProjectionPlane> ProjectionPlaneMappings { get; set; }

    private readonly IProjectionSettings _projectionSettings;
    private readonly UI.Interfaces.Managers.ProjectionMode _oldMode;
    private readonly PlaneToy _oldToy;
    private BakeBehaviorCommand _bakeBehaviorCommand;

    public SetProjectionModeSettingsCommand(IFacade facade, UI.Interfaces.Managers.ProjectionMode mode,
        PlaneToy toy, IProjectionSettings projectionSettings) : base(facade)
    {
        var newMode = mode;
        // BestPlane without a plane becomes fBestFit, so a best plane mode is never stored without
        // a toy.
        if (mode == UI.Interfaces.Managers.ProjectionMode.BestPlane && toy == null)
        {
            // Sometimes we want to force a hard set of the toy without actually changing the modes
            newMode = UI.Interfaces.Managers.ProjectionMode.fBestFit;
        }
        _projectionSettings = projectionSettings;
        NewMode = newMode;
        // Old mode and plane are read at construction; undo returns to these, not to whatever was
        // current at Do.
        _oldMode = projectionSettings.SelectedProjectionMode;
        NewToy = toy;
        _oldToy = projectionSettings.ProjectionPlane;
    }

    public override string Description { get; set; } = CommandStrings.Set_Projection_Mode;

    private void SetProjectionPlane(Interfaces.Managers.ProjectionMode mode, PlaneToy toy)
    {
        var aManager = Facade.ProjectionPlaneSelector.DataContext;
        if (aManager == null)
        {
            throw new CommandFailureException("");
        }


        //Getting the profile so that we can save the projection mode as a application setting
        //this needs to be the "selected" mode as opposed to the actual
        ApplicationSettings.Instance.ProjectionMode = mode == UI.Interfaces.Managers.ProjectionMode.BestPlane ? UI.Interfaces.Managers.ProjectionMode.fBestFit : mode;
        ApplicationSettings.Save();

        // Coordinate mode uses no plane, so the plane is cleared even when a toy was passed.
        toy = mode == UI.Interfaces.Managers.ProjectionMode.Coordinate ? null : toy;
        //Update our own settings
        _projectionSettings.ProjectionPlane = toy;
        _projectionSettings.SelectedProjectionMode = mode;

        //If this is the actual projection settings that managers are supposed to fetch, then update it
        if (aManager.ProjectionSettings == _projectionSettings)
        {
            aManager.SetProjectionSettings(mode, toy);
            Facade.ProjectionPlaneSelector.ProcessorRefresh();
        }
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // Nothing changes, so the command reports false and undo has nothing to revert.
        if (_projectionSettings.ProjectionPlane == NewToy && _projectionSettings.SelectedProjectionMode == NewMode)
        {
            LastResult = false;
            return;
        }
        SetProjectionPlane(NewMode, NewToy);

        //Check if our new toy is actually a construction. If it's not then just don't bother
        var construction = NewToy?.MyComputable as Construction;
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
    }

    public override void Undo()
    {
        // When mappings exist, the plane is recovered through the first mapping after a sweep,
        // since the original plane object may since have been replaced.
        if (ProjectionPlaneMappings != null && ProjectionPlaneMappings.Any())
        {
            var map = ProjectionPlaneMappings.First();
            var syncedPlane = map.SyncProjectionPlane(Facade);
            SetProjectionPlane(_oldMode, syncedPlane);
        }
        else
        {
            SetProjectionPlane(_oldMode, _oldToy);
        }
        // The bake is undone after the plane is restored.
        _bakeBehaviorCommand?.Undo();
        RequestDirtSweep();
    }
}
