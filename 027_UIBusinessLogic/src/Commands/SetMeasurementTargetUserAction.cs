/*
 * Adds a set-measurement-target context action when exactly one cubby is in context, and runs it
 * against the primary HUD's instrument. CanExecute works out the target and instrument and caches
 * them in fields that OnExecute reads, so it must run first. OnExecute stops any playback, then
 * runs SetMeasurementTargetCommand with play-object syncing turned on.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetMeasurementTargetUserAction : UserAction
{
    public static void AddUserActionsForContext(IFacade facade,
                                                List<IUserAction> actionList,
                                                List<ICubbyViewModel> cubbyVMs,
                                                List<IToyViewModel> __,
                                                List<Toy> ____)
    {
        // The other context lists are ignored; only the cubby count decides whether the action is
        // offered.
        if (cubbyVMs.Count == 1)
        {
            actionList.Add(new SetMeasurementTargetUserAction(facade));
        }
    }

    private Instrument _inst;
    private IMeasurementTarget _newTarget;

    public SetMeasurementTargetUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        Facade.PlayToysManager.StopPlayback();
        SetMeasurementTargetCommand cmd = new(Facade, _inst, _newTarget, true);
        await cmd.Run();
    }

    protected override bool CanExecute()
    {
        _newTarget = ValidMeasurementTargetToy(out _inst);
        return _newTarget != null;
    }

    protected override bool IsSupportedInSpcSampleContext => true;

    /// <summary>
    /// Returns null, with a null instrument, unless all of these hold: exactly one context toy,
    /// that toy is a measurement target, a primary HUD exists, and the HUD is not already measuring
    /// that target.
    /// </summary>
    private IMeasurementTarget ValidMeasurementTargetToy(out Instrument instrument)
    {
        instrument = null;

        List<Toy> contextToys = ContextToys;
        if (contextToys.Count != 1 || contextToys[0] is not IMeasurementTarget target)
        {
            return null;
        }

        IInstrumentToyViewModel hud = Facade.InstManager.PrimaryHudModel;
        if (hud == null)
        {
            return null;
        }
        if (hud.MeasurementController.MeasurementTarget == target)
        {
            return null;
        }

        instrument = hud.Toy;
        return target;
    }

    public override string MenuTitle => Strings.Set_Measurement_Target;
    public override int Priority => 310;
}
