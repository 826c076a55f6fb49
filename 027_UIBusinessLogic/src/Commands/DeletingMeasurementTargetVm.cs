/*
 * Clears the measurement target of each instrument view model whose target is a toy being deleted.
 * Do builds one SetMeasurementTargetCommand with a null target for each affected instrument and
 * runs them as nested commands. Undo reverses them in list order.
 */
using GARSALIA.Backplane;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class DeletingMeasurementTargetVm : CommandBase
{
    /// <summary>
    /// Filled by Do and read by Undo; it stays null if Do returned early on an empty deletion set,
    /// which Undo checks for.
    /// </summary>
    private List<ICommandBase> _setMeasurementTargetCommands;

    public override Exception CanExecuteException => null;
    public override string Description { get; set; } = CommandStrings.Delete_Measurement_Target_from_Instruments;

    public DeletingMeasurementTargetVm(IFacade facade, IEnumerable<Toy> toysToDelete) : base(facade)
    {
        // ToList takes a snapshot, so later changes to the caller's sequence do not change what Do
        // checks.
        ToysToDelete = toysToDelete.ToList();
    }

    public IEnumerable<Toy> ToysToDelete { get; set; }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (ToysToDelete == null || !ToysToDelete.Any())
        {
            return;
        }

        var allInstruments = Facade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>();
        _setMeasurementTargetCommands = new List<ICommandBase>();
        foreach (var instrument in allInstruments)
        {
            // A target that is not a Toy becomes null through the as cast, so it matches only if
            // the deletion list holds null.
            if (ToysToDelete.Contains(instrument.MeasurementController.MeasurementTarget as Toy))
            {
                var postHudResult = instrument == Facade.InstManager.PrimaryHudModel;
                var clearTargetCommand =
                    new SetMeasurementTargetCommand(Facade, instrument.Toy, null);

                _setMeasurementTargetCommands.Add(clearTargetCommand);
            }
        }

        if (_setMeasurementTargetCommands.Any())
        {
            foreach (var setMeasurementTargetCommand in _setMeasurementTargetCommands)
            {
                DoNestedCommand(setMeasurementTargetCommand, cancelToken);
            }
        }
    }

    public override void Undo()
    {
        if (_setMeasurementTargetCommands != null && _setMeasurementTargetCommands.Any())
        {
            foreach (var setMeasurementTargetCommand in _setMeasurementTargetCommands)
            {
                setMeasurementTargetCommand.Undo();
            }
        }
    }
}
