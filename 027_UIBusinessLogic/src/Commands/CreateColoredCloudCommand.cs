/*
 * Switches the colored-cloud option on a set of alignments and removes what the change makes
 * obsolete, as one undoable command. When CreateCloud is set, Do first hides every Cloud under the
 * alignments' actual input buckets through a nested visibility command. It then always runs the
 * private SetColoredCloudCommand. That command records each alignment's old setting, writes the
 * new one, asks the alignment behavior which toys to drop, and deletes their holders in a single
 * nested delete. Undo and Redo replay the nested commands recorded by DoNestedCommand, reversing
 * that shared list in place each time.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class CreateColoredCloudCommand : CommandBase
{
    /// <summary>
    /// Null means the command may run; one locked alignment is enough to block it. Alignments is
    /// enumerated again on every read.
    /// </summary>
    public override Exception CanExecuteException
    {
        get
        {
            if (!Alignments.Any(t => t.Locked))
            {
                return null;
            }
            else
            {
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }
    }

    public IEnumerable<Alignment> Alignments { get; }

    public CreateColoredCloudCommand(IFacade facade, IEnumerable<Alignment> alignments, bool createCloud) : base(facade)
    {
        CreateCloud = createCloud;
        Alignments = alignments;
    }

    public override bool IsCancelable => true;

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        if (CreateCloud)
        {
            var buckets = Alignments.Select(align => align.GetActualInputBucket()).ToList();

            HashSet<Toy> cloudsToDelete = new HashSet<Toy>();
            // Clouds inside nested containers of each bucket are included, and the HashSet turns a
            // cloud reached from two buckets into one entry, so it is hidden once.
            IEnumerable<Cloud> clouds = buckets.SelectMany(buck => buck.GetChildToysOfTypeAndDrillContainers<Cloud>());

            cloudsToDelete.UnionWith(clouds);

            SetVisibilityCommand setVisCmd = new SetVisibilityCommand(Facade, cloudsToDelete, VisibilityState.Hidden);
            DoNestedCommand(setVisCmd, cancelToken);
        }

        // Runs whether or not CreateCloud is set, so turning the option off still goes through the
        // setting change and deletion.
        DoNestedCommand(new SetColoredCloudCommand(Facade, Alignments.ToList(), CreateCloud), cancelToken);
    }

    /// <summary>
    /// Reversing in place leaves the list backwards after Undo and forwards again after Redo. With
    /// the list [visibility, set], Undo undoes set then visibility, and Redo redoes visibility then
    /// set. This holds only while undo and redo alternate.
    /// </summary>
    public override void Undo()
    {
        _nestedCommands.Reverse();

        foreach (ICommandBase cmd in _nestedCommands)
        {
            cmd.Undo();
        }
    }

    public override void Redo()
    {
        _nestedCommands.Reverse();

        foreach (ICommandBase cmd in _nestedCommands)
        {
            cmd.Redo();
        }
    }

    /// <summary>
    /// The setter discards its value, so the description is always the localized string.
    /// </summary>
    public override string Description
    {
        get
        {
            return Strings.Create_Error_Cloud;
        }
        set
        {
        }
    }

    public bool CreateCloud { get; }

    /// <summary>
    /// Performs the setting change and deletion; its Undo restores settings only after undoing the
    /// delete.
    /// </summary>
    private class SetColoredCloudCommand : CommandBase
    {
        private readonly List<Alignment> _alignments;

        private readonly bool _createCloud;
        /// <summary>
        /// Filled in Do from the settings before GetToysToBeDeleted overwrites them; Undo writes
        /// these values back.
        /// </summary>
        private Dictionary<Alignment, bool> _previousValues;

        /// <summary>
        /// Stays null when no toy needed deleting, which Undo handles with the null-conditional
        /// call.
        /// </summary>
        private DeleteCommand _deleteExistingClouds;

        public override Exception CanExecuteException
        {
            get
            {
                if (!_alignments.Any(t => t.Locked))
                {
                    return null;
                }
                else
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }
            }
        }

        public SetColoredCloudCommand(IFacade facade, List<Alignment> alignments, bool createCloud) : base(facade)
        {
            _alignments = alignments;
            _createCloud = createCloud;
        }

        public override bool IsCancelable => true;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Must run before the loop, because GetToysToBeDeleted writes the new value into the
            // same settings object.
            _previousValues = _alignments.ToDictionary(a => a, a => GetSettings(a).MakeColoredCloud);

            List<Toy> toysToBeDeleted = [];

            foreach(Alignment alignment in _alignments)
            {
                toysToBeDeleted.AddRange(GetToysToBeDeleted(alignment, _createCloud));
                // Cancellation is checked between alignments, after that alignment's setting has
                // already been written.
                cancelToken.ThrowIfCancellationRequested();
            }

            if(toysToBeDeleted.Any())
            {
                // The holder of each toy is deleted, not the toy itself, all in one nested command
                // that Undo reverts with a single call.
                _deleteExistingClouds = new DeleteCommand(Facade, toysToBeDeleted.Select(t => t.GetFirstHolderOfMe()), DeletionMode.DeleteAll);
                DoNestedCommand(_deleteExistingClouds, cancelToken);
            }
        }

        public override void Undo()
        {
            _deleteExistingClouds?.Undo();

            foreach(var keyValue in _previousValues)
            {
                Alignment alignment = keyValue.Key;
                bool value = keyValue.Value;

                GetSettings(alignment).MakeColoredCloud = value;
                // Passes true where the forward pass passes false; the returned list is not used
                // here.
                GetCloudToCadBeh(alignment).OnCreateColoredCloudSettingChanged(Building, alignment, true);
                Building.OnToyUpdate(alignment);
            }

            return;
        }

        public override string Description { get; set; }


        private AlignmentCloudToCADOrMesh GetCloudToCadBeh(Alignment a)
        {
            // Both helpers cast directly, so an alignment whose behavior is not
            // AlignmentCloudToCADOrMesh throws InvalidCastException.
            return (AlignmentCloudToCADOrMesh)a.Behavior;
        }

        private AlignmentCloudtoCADOrMeshSettings GetSettings(Alignment a)
        {
            return (AlignmentCloudtoCADOrMeshSettings)GetCloudToCadBeh(a).Settings;
        }

        /// <summary>
        /// Writes newValue into the settings first, then has the behavior return the toys the new
        /// setting makes obsolete, passing false where Undo passes true.
        /// </summary>
        private List<Toy> GetToysToBeDeleted(Alignment alignment, bool newValue)
        {
            AlignmentCloudtoCADOrMeshSettings settings = GetSettings(alignment);
            settings.MakeColoredCloud = newValue;
            return GetCloudToCadBeh(alignment).OnCreateColoredCloudSettingChanged(Building, alignment, false);
        }
    }
}
