/*
 * Sets the guidance value on the point behavior settings of several constructions as an undoable
 * command. Each construction is mapped to the value it should receive next. Do drops constructions
 * whose current value already matches within tolerance. The change step writes each stored value
 * into the settings and keeps the replaced value in the map, so the same step serves Do, Undo and
 * Redo. It also refreshes each view model and redraws the primary HUD when the HUD is measuring
 * one of the changed constructions.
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

public class SetGuidanceEnvelopeCommand : CommandBase
{
    /// <summary>
    /// The command is refused if any construction passed in is locked, checked before the unchanged
    /// constructions are filtered out.
    /// </summary>
    public override Exception CanExecuteException => !_changedValues.Keys.Any(t => t.Locked)
        ? null
        : new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

    /// <summary>
    /// Per construction, the value to apply on the next change; Do replaces the whole map with its
    /// filtered copy.
    /// </summary>
    private Dictionary<Construction, double> _changedValues = [];

    public SetGuidanceEnvelopeCommand(IFacade facade, IEnumerable<Construction> constructions, double newValue) : base(
        facade)
    {
        foreach (var cons in constructions)
        {
            // Dictionary.Add throws if the same construction appears twice in the input.
            _changedValues.Add(cons, newValue);
        }        
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;

        var removalQueue = new Dictionary<Construction, double>();
        foreach (var construction in _changedValues.Keys)
        {
            var viewModel = (GeometryConstructionToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(construction);
            // The cast requires point behavior settings; any other settings type throws
            // InvalidCastException.
            var settings = (PointBehaviorSettingsViewModel)viewModel.ConstructionBehaviorViewModel.Settings;
            var newValue = _changedValues[construction];
            // A tolerance comparison is used, so values differing only by rounding count as
            // unchanged and are dropped.
            if (!settings.GuidanceValue.IsEqualWithinTolerance(newValue))
            {
                removalQueue.Add(construction, newValue);
            }
        }
        // An empty result leaves the change step with only the HUD check to do.
        _changedValues = removalQueue;

        ChangeValues();
    }

    public override void Undo()
    {
        ChangeValues();
    }

    public override void Redo()
    {
        ChangeValues();
    }

    private void ChangeValues()
    {
        // Keys are copied because values are reassigned during the loop.
        foreach (var cons in _changedValues.Keys.ToList())
        {
            var constVm = (GeometryConstructionToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(cons);
            var pointSettings = (PointBehaviorSettingsViewModel)constVm.ConstructionBehaviorViewModel.Settings;

            var newValue = _changedValues[cons];
            // For example, with a current value of 2.0 and a requested value of 5.0, Do sets 5.0
            // and stores 2.0, and Undo sets 2.0 and stores 5.0.
            _changedValues[cons] = pointSettings.GuidanceValue;
            pointSettings.GuidanceValue = newValue;

            Facade.RequestRefresh(constVm);
        }

        var hudModel = Facade.InstManager.PrimaryHudModel;
        if (hudModel != null)
        {
            // The type pattern is needed because the measurement target is only looked up in the
            // map when it is a Construction.
            if (hudModel.MeasurementController.MeasurementTarget is Construction construction
                && _changedValues.ContainsKey(construction))
            {
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(hudModel.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
            }            
        }
    }

    public override string Description
    {
        get => CommandStrings.SetGuidanceEnvelope;
        set
        {
        }
    }
}
