/*
 * Adds a number of offset copies of one physical toy to a destination cubby, optionally inside a
 * newly created group. OffsetCopies.Create builds the copies from the settings. Each copy is then
 * added to the building and recorded for undo. Group creation runs as a nested command, so undoing
 * this command removes the group as well.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class MakeOffsetCopiesCommand : CommandWithCubbyResultsBase
{
    private readonly bool _treatToyAsFirstCopy;

    /// <summary>
    /// Rechecked on every read, and Do reads it first, so an unsupported toy type stops the command
    /// before anything is built.
    /// </summary>
    public override Exception CanExecuteException
    {
        get
        {
            if (!MakeOffsetCopiesUserAction.CanMakeOffsetCopy(ToyToCopy))
            {
                return new CommandFailureException(CommandStrings.CannotMakeOffsetCopiesOfThisObjectType);
            }

            return null;
        }
    }

    public Cubby DestinationParentCubby { get; }

    public PhysicalToy ToyToCopy { get; }

    public OffsetCopySettings OffsetCopySettings { get; }

    /// <summary>
    /// Worked out once in the constructor by comparing the settings' origin toy with the
    /// converter's working-frame toy. Later changes to the working frame are not reflected.
    /// </summary>
    public bool OriginIsWorkingFrame { get; private set; }

    public string NewGroupName { get; }

    public override string Description { get; set; } = Strings.MakeOffsetCopies;

    public MakeOffsetCopiesCommand(IFacade facade, PhysicalToy toyToCopy, OffsetCopySettings copySettings,
        bool treatToyAsFirstCopy, string newgroupName,
        Cubby destinationCubby = null)
        : base(facade)
    {
        ToyToCopy = toyToCopy;
        OffsetCopySettings = copySettings;
        _treatToyAsFirstCopy = treatToyAsFirstCopy;
        NewGroupName = newgroupName;
        DestinationParentCubby = destinationCubby;
        OriginIsWorkingFrame = OffsetCopySettings.OriginToy == Facade.Building.Converter.WorkingFrameToy;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // Throws the same failure that CanExecuteException reports.
        if (CanExecuteException is { } ex)
        {
            throw ex;
        }

        // The flag is passed straight to OffsetCopies.Create, which decides how the original toy
        // counts among the copies.
        var newToys = OffsetCopies.Create(ToyToCopy, OffsetCopySettings, _treatToyAsFirstCopy);

        // With no explicit destination, the copies go into the first holder of the data node's
        // toy.
        var destinationCubby = DestinationParentCubby ??
                               Facade.Building.DataNode
                                   .GetToy()
                                   .GetFirstHolderOfMe();

        Cubby newGroupCubby;
        // A null group name puts the copies directly in the destination. Any other name, even an
        // empty one, creates a group.
        if (NewGroupName is not null)
        {
            var cmd = new CreateGroupCommand(Facade, destinationCubby, groupName: NewGroupName);
            DoNestedCommand(cmd, cancelToken);
            newGroupCubby = cmd.FirstNewCubbyCreated;
        }
        else
        {
            newGroupCubby = destinationCubby;
        }

        // Every copy is added under this one name, taken from the first new toy plus " 1".
        var baseName = $"{newToys[0].Name} 1";

        // Indexes newToys up to NumberOfCopies, so Create must return at least that many toys.
        for (var i = 0; i < OffsetCopySettings.NumberOfCopies; i++)
        {
            var newCubby = Facade.Building.AddToy(newGroupCubby, baseName, newToys[i]);
            AddToUndo(newCubby, cancelToken);
        }

        // The destination is marked dirty even when a new group was made inside it, so the sweep
        // starts from the destination.
        Building.ComputeEngine.MarkDirty(destinationCubby);
        RequestDirtSweep();
    }
}
