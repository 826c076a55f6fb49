/*
 * Switches an instrument's level compensator on or off through its live view model, then refreshes
 * that view model. Undo writes the negation of the requested value; no earlier state is recorded.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class SetLevelCompensatorCommand : CommandBase
{
    #region Fields and Properties

    private readonly bool _newValue;

    public override Exception CanExecuteException => null;

    public Instrument Instrument { get; }

    /// <summary>
    /// Resolved on every access, so Do and Undo each use the instrument's view model as it is at
    /// that moment.
    /// </summary>
    private InstrumentToyViewModel InstrumentVm => Instrument.GetViewModel<InstrumentToyViewModel>(Facade);

    private LiveInstrumentViewModel LiveInstrumentVm => InstrumentVm.LiveInstrumentVM;

    #endregion

    public SetLevelCompensatorCommand(IFacade facade, Instrument instrument, bool newValue)
        : base(facade)
    {
        _newValue = newValue;
        Instrument = instrument;
    }

    private void SetCompensator(bool value)
    {
        LiveInstrumentVm.LiveInstrument.SetLevelComp(value);
        Facade.RequestRefresh(LiveInstrumentVm);
    }

    public override void Do(CancellationToken cancelToken = default) => SetCompensator(_newValue);

    public override void Undo() => SetCompensator(!_newValue);

    public override string Description { get; set; }
}
