/*
 * Sets the name for the next measurement on an instrument's measurement controller as an undoable
 * command. Do captures the old name before writing the new one. Undo and Redo resolve the
 * controller again on each call and write the old or new name, refreshing the name display after
 * each write.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetNextMeasurementNameCommand : CommandBase
{
    private readonly Instrument _instrument;

    private readonly string _newName;
    private string _oldName;

    public override Exception CanExecuteException => null;

    public SetNextMeasurementNameCommand(IFacade facade, Instrument instrument, string newName) : base(facade)
    {
        _instrument = instrument;
        _newName = newName;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        IMeasurementController mgr = GetManager();
        _oldName = mgr.NextMeasurementName;
        SetName(mgr, _newName);
    }

    public override void Undo() => SetName(GetManager(), _oldName);

    public override void Redo() => SetName(GetManager(), _newName);

    public override string Description { get => CommandStrings.ChangeNextMeasurementName; set { } }

    /// <summary>
    /// There is no fallback for a null instrument here. The instrument's view model must exist, or
    /// the command fails with a message.
    /// </summary>
    private IMeasurementController GetManager()
    {
        IInstrumentToyViewModel hudModel = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(_instrument);
        if (hudModel == null)
        {
            throw new CommandFailureException(CommandStrings.UnableToSetNextMeasurementName);
        }

        return hudModel.MeasurementController;
    }

    private void SetName(IMeasurementController controller, string newName)
    {
        controller.NextMeasurementName = newName;
        Facade.RequestRefresh(controller.NextMeasurementNameDisplay);
    }
}
