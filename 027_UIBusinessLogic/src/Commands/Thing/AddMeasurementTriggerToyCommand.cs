/*
 * Creates a measurement trigger toy named from the trigger label plus "1". It goes under Parent,
 * or under the building's top data node when Parent is null. The new cubby is recorded for undo, a
 * nested command adds a play measurement target for the trigger, and a dirt sweep is then
 * requested.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Instruments;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing;

public class AddMeasurementTriggerToyCommand(IFacade facade, GARSALIA.Data.Framework.Thing parent = null) : CommandWithToyResult<MeasurementTriggerToy>(facade)
{
      public override Exception CanExecuteException => null;
      public GARSALIA.Data.Framework.Thing Parent { get; } = parent;

    public override void Do(CancellationToken cancelToken = default)
    {
        Cubby triggerCubby = Building.AddMeasurementTriggerToy(Parent ?? Building.DataNode, CommandStrings.MeasurementTrigger + "1");
        AddToUndo(triggerCubby, cancelToken);
        // The new cubby's data is cast to IMeasurementTarget, so the created trigger must
        // implement it for the nested play command.
        var trigger = (IMeasurementTarget)triggerCubby.Data;
        var playCommand = new AddPlayMeasurementTargetCommand(Facade, trigger);
        DoNestedCommand(playCommand, cancelToken);
        RequestDirtSweep();
    }

    public override string Description { get => CommandStrings.CreateMeasurementTrigger; set { } }
}
