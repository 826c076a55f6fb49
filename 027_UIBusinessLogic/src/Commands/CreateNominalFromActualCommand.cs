/*
 * Replaces the nominal of each construction with a quantized copy of its actual, using one nested
 * SetNominalCommand per construction. The commands are kept so that Undo and Redo can replay them
 * in the same forward order, each followed by a dirt sweep.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;
using UI.Settings.Base;
using GARSALIA.Core;
using UI.Settings;

namespace UI.BusinessLogic.Commands;

public class CreateNominalFromActualCommand : CommandBase
{
    public override Exception CanExecuteException
    {
        get
        {
            if (!Toys.Any(t => t.Locked))
            {
                return null;
            }
            else
            {
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }
    }

    public override string Description { get; set; } = CommandStrings.Create_Nominal_from_Actual;

    public List<Construction> Toys { get; private set; }

    private readonly List<ICommandBase> _setNominalCmd = [];

    public CreateNominalFromActualCommand(IFacade facade, List<Construction> toys) : base(facade)
    {
        Toys = toys;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        foreach (Construction c in Toys)
        {
            // Read again for every construction; the copy is rounded to this step using the
            // building's converter.
            double quantizeSetting = OverwriteSettingsProfile<ApplicationSettings>.Instance.QuantizeToNearest;
            // MakeCopy keeps Quantize from altering the actual toy itself.
            PhysicalToy physToy = c.GetActualPhysicalToy().MakeCopy();
            physToy.Quantize(quantizeSetting, Facade.Building.Converter);

            SetNominalCommand cmd = new SetNominalCommand(Facade, c.Yield(), physToy);
            DoNestedCommand(cmd, cancelToken);
            // Kept in this command's own list, which Undo walks forward rather than in reverse.
            _setNominalCmd.Add(cmd);
        }

        RequestDirtSweep();
    }

    public override void Undo()
    {
        foreach (ICommandBase cmd in _setNominalCmd)
        {
            cmd.Undo();
        }

        RequestDirtSweep();
    }

    public override void Redo()
    {
        foreach (ICommandBase cmd in _setNominalCmd)
        {
            cmd.Redo();
        }

        RequestDirtSweep();
    }
}
