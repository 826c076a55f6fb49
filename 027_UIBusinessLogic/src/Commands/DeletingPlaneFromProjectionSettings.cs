/*
 * Takes planes that are about to be deleted out of projection settings. Do collects the plane toys
 * of cubbies that are the first holder of their toy. It then checks the measurement manager and
 * each connected instrument's measurement controller. Where a setting uses one of those planes, Do
 * runs a nested SetProjectionModeSettingsCommand and keeps it so that Undo can reverse it.
 */
using GARSALIA.Backplane;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class DeletingPlaneFromProjectionSettings : CommandBase
{
    public override Exception CanExecuteException => null;
    public override string Description { get; set; } = CommandStrings.Clear_Plane_from_Projection_Settings;
    /// <summary>
    /// Cleared at the start of each Do, so Undo reverses only the changes of the latest run.
    /// </summary>
    private List<SetProjectionModeSettingsCommand> _setProjectionModeSettings = new();

    public DeletingPlaneFromProjectionSettings(IFacade facade, List<Cubby> cubbiesToBeDeleted) : base(facade) =>
        CubbiesToBeDeleted = cubbiesToBeDeleted;

    public List<Cubby> CubbiesToBeDeleted { get; set; }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CubbiesToBeDeleted == null || !CubbiesToBeDeleted.Any())
        {
            return;
        }
        _setProjectionModeSettings.Clear();
        var planes = CubbiesToBeDeleted
            .Where(c => c.AmIFirstHolderOfToy())
            .Select(c => c.GetToy())
            .OfType<PlaneToy>()
            .ToList();
        ClearPlaneFromProjectionSettingIfNeeded(Facade.MeasurementManager, planes, cancelToken);
        foreach (var instViewModel in Facade.InstManager.ConnectedInstruments)
        {
            ClearPlaneFromProjectionSettingIfNeeded(instViewModel.MeasurementController, planes, cancelToken);
        }
    }

    public override void Undo()
    {
        foreach (var setProjectionModeSetting in _setProjectionModeSettings)
        {
            setProjectionModeSetting.Undo();
        }
    }

    private void ClearPlaneFromProjectionSettingIfNeeded(IHaveProjectionSettings entityWithProjectionSettings, ICollection<PlaneToy> planes, CancellationToken cancelToken)
    {
        var originalSettings = entityWithProjectionSettings.ProjectionSettings;
        // An entity whose projection plane is not among the deleted planes is left untouched and
        // adds no command.
        if (!planes.Contains(originalSettings.ProjectionPlane))
        {
            return;
        }
        // Plane mode falls back to Origin because its plane is going away, so Plane becomes
        // Origin; any other mode is kept as it is.
        var newProjectionMode = originalSettings.SelectedProjectionMode == ProjectionMode.Plane
                                    ? ProjectionMode.Origin
                                    : originalSettings.SelectedProjectionMode;

        var cmd = new SetProjectionModeSettingsCommand(Facade, newProjectionMode, null,
                                                       entityWithProjectionSettings.ProjectionSettings);
        _setProjectionModeSettings.Add(cmd);
        DoNestedCommand(cmd, cancelToken);
        RequestDirtSweep();
    }
}
