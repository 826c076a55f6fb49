/*
 * Sets the name for the next feature as an undoable command. The name goes either to the facade's
 * measurement manager or to a given instrument's measurement controller. Do records the previous
 * name before writing it. Undo and Redo resolve the manager again on each call and write the old
 * or new name back. Every write refreshes the name display.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetNextFeatureNameCommand : CommandBase
{
    private readonly Instrument _instrument;

    private readonly string _newName;
    private string _oldName;

    public override Exception CanExecuteException => null;

    public SetNextFeatureNameCommand(IFacade facade, Instrument instrument, string newName) : base(facade)
    {
        _instrument = instrument;
        _newName = newName;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        IMeasurementManager mgr = GetManager();
        _oldName = mgr.NextFeatureName;
        SetName(mgr, _newName);
    }

    public override void Undo() => SetName(GetManager(), _oldName);

    public override void Redo() => SetName(GetManager(), _newName);

    public override string Description { get => CommandStrings.ChangeNextFeatureName; set { } }

    private IMeasurementManager GetManager()
    {
        // A null instrument selects the facade-wide manager. Otherwise the instrument's view model
        // must exist, or the command fails with a message.
        if (_instrument == null)
        {
            return Facade.MeasurementManager;
        }

        IInstrumentToyViewModel hudModel = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(_instrument);
        if (hudModel == null)
        {
            throw new CommandFailureException(CommandStrings.UnableToSetNextFeatureName);
        }

        return hudModel.MeasurementController;
    }

    private void SetName(IMeasurementManager mgr, string newName)
    {
        mgr.NextFeatureName = newName;
        Facade.RequestRefresh(mgr.NextFeatureNameDisplay);
    }
}
