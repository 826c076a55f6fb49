/*
 * Sets the guidance-enabled flag on the behavior settings of several constructions as an undoable
 * command. Do waits for each construction's view model and keeps only the constructions whose flag
 * differs from the requested value, then toggles the flag on those. Because only differing
 * constructions remain, the first toggle gives the requested value, and toggling again in Undo and
 * Redo flips between the old and new values. After each toggle, every changed view model is
 * refreshed, and the primary HUD graphics are updated when its measurement target is one of them.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using System.Threading;

namespace UI.BusinessLogic.Commands;

public class SetGuidanceEnabledCommand : CommandBase
{
    /// <summary>
    /// Not readonly because Do replaces it with the filtered list.
    /// </summary>
    private List<Construction> _constructions;
    private readonly bool _newValue;

    /// <summary>
    /// The command is refused if any construction passed in is locked, checked before any
    /// filtering.
    /// </summary>
    public override Exception CanExecuteException => !_constructions.Any(t => t.Locked)
        ? null
        : new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

    public SetGuidanceEnabledCommand(IFacade facade, IEnumerable<Construction> constructions, bool newValue) :
        base(facade)
    {
        _constructions = constructions.ToList();
        _newValue = newValue;
    }
    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;

        // Despite its name, this list collects the constructions that will actually change; the
        // others are dropped from the command.
        var removalQueue = new List<Construction>();
        foreach (var construction in _constructions)
        {
            var viewModel = (GeometryConstructionToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(construction);
            var settings = viewModel.ConstructionBehaviorViewModel.Settings;
            if (settings.GuidanceEnabled != _newValue)
            {
                removalQueue.Add(construction);
            }
        }
        // If every construction already has the requested value, the list is empty, and the toggle
        // only performs the HUD check.
        _constructions = removalQueue;

        ToggleSetting();
    }

    public override void Undo()
    {
        ToggleSetting();
    }

    public override void Redo()
    {
        ToggleSetting();
    }

    private void ToggleSetting()
    {
        foreach (var cons in _constructions)
        {
            var constVm = (GeometryConstructionToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(cons);
            var settings = constVm.ConstructionBehaviorViewModel.Settings;
            // A toggle is correct here only because Do filtered the list. For example, requesting
            // true for A (false) and B (true) keeps only A, so Do makes A true and Undo makes it
            // false again, while B is never touched.
            settings.GuidanceEnabled = !settings.GuidanceEnabled;

            Facade.RequestRefresh(constVm);
        }

        var hudModel = Facade.InstManager.PrimaryHudModel;
        if (hudModel != null)
        {
            // The HUD is redrawn only when the construction it is measuring is among those that
            // changed.
            if (_constructions.Contains(hudModel.MeasurementController.MeasurementTarget))
            {
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(hudModel.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
            }
        }
    }

    public override string Description
    {
        get => CommandStrings.ToggleGuidance;
        set
        {
        }
    }
}
