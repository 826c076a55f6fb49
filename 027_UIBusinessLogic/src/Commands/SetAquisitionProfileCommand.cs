/*
 * Switches a live instrument's current acquisition profile. The profile that is current when the
 * command is constructed is kept for Undo. Do and Undo both resolve the live view model again on
 * each call, so they act on whatever view model wraps the instrument at that time.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// A Command that sets the Current action profile of a live instrument that has it.
/// </summary>
/// <seealso cref="UI.BusinessLogic.Base.CommandBase" />
public class SetAquisitionProfileCommand : CommandBase
{
    private readonly Instrument _instrument;
    private readonly InstrumentActionViewModel _newProfile;
    private readonly InstrumentActionViewModel _prevProfile;
    public override Exception CanExecuteException => null;
    /// <summary>
    /// Null when the wrapped view model is not an InstrumentToyViewModel or has no live view model.
    /// </summary>
    private LiveInstrumentViewModel LiveInst => (Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument) as InstrumentToyViewModel)?.LiveInstrumentVM;

    public SetAquisitionProfileCommand(IFacade facade, Instrument instrument, InstrumentActionViewModel newProfile) : base(facade)
    {
        _instrument = instrument;
        _newProfile = newProfile;
        // Captured at construction, so Undo returns to the profile that was current when the
        // command was created, not when Do ran.
        _prevProfile = LiveInst.CurrentProfile;
    }
    #region Do/Undo methods
    public override void Do(CancellationToken cancelToken = default)
    {
        // Without a live view model, Do does nothing. Undo skips the same way through its
        // null-conditional call.
        if(LiveInst == null)
            return;
        LiveInst.SetCurrentActionProfile(_newProfile.InstrumentAction);
    }

    public override void Undo()
    {
        LiveInst?.SetCurrentActionProfile(_prevProfile.InstrumentAction);
    }

    #endregion Do/Undo methods

    public sealed override string Description { get => CommandStrings.Set_Aquisition_Profile; set { } }
}
