/*
 * Makes an instrument's view model the primary HUD model. The constructor records the instrument
 * that is primary at that moment. Undo restores that recorded instrument, not the one that was
 * active when Do ran.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// A command that sets the active instrument to be the one passed in.
/// </summary>
/// <seealso cref="UI.BusinessLogic.Base.CommandBase" />
public class SetActiveInstrumentCommand : CommandBase
{
    private readonly Instrument _instrument;
    private Instrument _previousActive;
    public override Exception CanExecuteException => null;

    public SetActiveInstrumentCommand(IFacade facade, Instrument instrument) : base(facade)
    {
        _instrument = instrument;
        // Null when no HUD model is primary at construction time.
        _previousActive = facade.InstManager.PrimaryHudModel?.Toy;
    }
    #region public methods
    private void SetPrimaryHud(Instrument instrument)
    {
        // The as cast gives null when the wrapped view model is not an InstrumentToyViewModel, and
        // that null is then assigned as primary.
        var tracker = Facade.ViewModelManager.WaitForToyToBeWrapped(instrument) as InstrumentToyViewModel;
        // When the model is already primary, the result is set to false and nothing is assigned.
        // Otherwise LastResult is left untouched.
        if (Facade.InstManager.PrimaryHudModel == tracker)
        {
            LastResult = false;
            return;
        }

        Facade.InstManager.PrimaryHudModel = tracker;
    }
    #endregion public methods

    #region Do/Undo methods
    public override void Do(CancellationToken cancelToken = default)
    {
        SetPrimaryHud(_instrument);
    }

    public override void Undo()
    {
        SetPrimaryHud(_previousActive);
    }
    #endregion Do/Undo methods

    /// <summary>
    /// The setter ignores assignments, so the text always comes from the localized string.
    /// </summary>
    public override string Description { get => CommandStrings.Set_Active_Instrument; set { } }

}
