/*
 * Disconnects any connected instruments among the toys being deleted, as one nested step of a
 * deletion. Do gathers the instrument toys behind connected instrument view models and runs a
 * single DisconnectInstrumentCommand on them. Undo reverses that command when Do created one.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class DeletingConnectedInstrumentsCommand : CommandBase
{
    /// <summary>
    /// Stays null until Do finds at least one connected instrument, so Undo then does nothing.
    /// </summary>
    private DisconnectInstrumentCommand _disconnectCommand;

    #region Constructors

    public DeletingConnectedInstrumentsCommand(IFacade facade, IEnumerable<IToyViewModel> toysToBeDeleted) : base(facade) => ToysToBeDeleted = toysToBeDeleted;
    #endregion

    public override Exception CanExecuteException => null;

    public override string Description { get; set; }

    public IEnumerable<IToyViewModel> ToysToBeDeleted { get; }

    public override void Do(CancellationToken cancelToken = default)
    {
        var instruments = ToysToBeDeleted.OfType<IInstrumentToyViewModel>()
                                    .Where(i => i.Connected)
                                    .Distinct()
                                    .Select<IInstrumentToyViewModel, GARSALIA.Data.Metrology.Instrument>(vm => vm.Toy)
                                    .ToList();
        if (instruments.Any())
        {
            _disconnectCommand = DoNestedCommand<DisconnectInstrumentCommand>( new DisconnectInstrumentCommand(Facade, instruments), cancelToken);
        }
    }

    public override void Undo() => _disconnectCommand?.Undo();
}
