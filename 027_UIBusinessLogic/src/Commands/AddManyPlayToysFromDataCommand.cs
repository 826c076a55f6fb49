using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Cubby = GARSALIA.Data.Framework.Cubby;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command takes a <see cref="List{Toy}"/> of <see cref="Toy"/>s post Paste/Drag/Drop and properly deduces the <see cref="PlayToy"/>
    /// used to represent that <see cref="Toy"/>, as well as its placement in the <see cref="PlayList"/>.
    /// </summary>
    public class AddManyPlayToysFromDataCommand : CommandBase
    {
        private readonly List<Toy> _dataToAdd;
        private Toy _parent;
        private readonly int _index;

        public override Exception CanExecuteException
        {
            get
            {
                // A null list counts as executable; Do then returns without adding anything.
                if (_dataToAdd?.Any(t => t.Locked) ?? false)
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        private List<ICommandBase> _cmds = new List<ICommandBase>();
        public AddManyPlayToysFromDataCommand(IFacade facade, List<Toy> dataToAdd, Toy parent = null, int index = -1) : base(facade)
        {
            _dataToAdd = dataToAdd;
            _index = index;
            // If no parent is given, the active play list is used, read once at construction.
            _parent = parent ?? facade.PlayToysManager.ActivePlayList;
        }

        /// <summary>
        /// Gets the default <see cref="PlayToyUserActionBase"/> for the given <see cref="Toy"/> <see cref="Type"/>
        /// </summary>
        private PlayToyUserActionBase GetDefaultDropAction(Toy toy)
        {
            // the way drag/drop of Things into the Play schedule works is that the Thing is dropped on whatever Cubby it currently lives within. 
            // So for example, if an Inspect is dropped, it is dropped on the MetrologyInspectionGroup, since that is where it lives.
            // So when we drop the MetrologyInspectionGroup (or IGroup), 
            // we need to properly grab the correct data listing to allow us to create a PlayAddInspection on drop, rather than an AddPlayInspectionGroup.
            var parentCubby = Facade.ViewModelManager.WaitForCubbyToBeWrapped(toy.GetFirstHolderOfMe());
            // A toy inside a locked parent yields no action and is skipped.
            if (parentCubby.GetToy().Locked)
            {
                // We cannot operate on anything that is inside a locked parent
                return null;
            }
            // Note that they are currently not sorted by priority - MouseActionsGathererService does the ordering
            var actions = UserAction.GetDistinctUserActionsFor(parentCubby.YieldList(), false).OfType<PlayToyUserActionBase>().ToList();

            if (actions.Any() == false)
            {
                // Nothing to do with this data
                return null;
            }

            PlayToyUserActionBase action = null;
            if (toy is Instrument)
            {
                action = actions.FirstOrDefault(a => a is AddPlayInstrumentConnectionUserAction);
            }
            else if (toy is Alignment)
            {
                action = actions.FirstOrDefault(a => a is AddPlayAlignmentUserAction);
            }
            else if (toy is WatchWindowToy)
            {
                action = actions.FirstOrDefault(a => a is AddPlayWatchWindowUserAction);
            }
            else if (toy is DrawingToy)
            {
                action = actions.FirstOrDefault(a => a is AddPlayDrawingUserAction);
            }
            else if (toy is ReportToy)
            {
                action = actions.FirstOrDefault(a => a is AddPlaySaveReportUserAction);
            }
            else if (toy is FrameToy)
            {
                action = actions.FirstOrDefault(a => a is AddPlaySetWorkingFrameUserAction);
            }
            else if (toy is IMeasurementTarget)
            {
                action = actions.FirstOrDefault(a => a is AddPlayMeasurementTargetUserAction);
            }
            else if (toy is PhysicalToy)
            {
                action = actions.FirstOrDefault(a => a is AddPlaySetVisibilityUserAction);
            }
            else if (toy is IComputable)
            {
                // This needs to be after drawings, Alignment, etc. are tested for, as all three of those things also inherit Computable
                action = actions.FirstOrDefault(a => a is AddPlayRecomputeUserAction);
            }

            // If no type-specific action exists, the highest-priority action is used. The list is
            // known to be non-empty at this point.
            if (action == null)
            {
                // we dropped Zero Operation data
                actions.Sort(CompareUserActionsByPriority);
                action = actions.First();
            }

            // properly configure the PlayToy
            action.TargetParent = _parent;
            action.OverrideSelection = parentCubby.YieldList();
            action.IndexToAdd = _index;

            return action;
        }

        public override string Description
        {
            get { return CommandStrings.Add_Actions; }
            set { }
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            if (_dataToAdd == null)
            {
                return;
            }

            // Toys with no usable action are skipped silently. Only the commands that are built
            // are kept for undo and redo.
            foreach (var toy in _dataToAdd)
            {
                var action = GetDefaultDropAction(toy);
                var cmd = action?.BuildCommand();
                if (cmd != null)
                {
                    _cmds.Add(cmd);
                    DoNestedCommand(cmd, cancelToken);
                }
            }

            RequestDirtSweep();
        }

        public override void Undo()
        {
            foreach (var cmd in _cmds.AsEnumerable().Reverse())
            {
                cmd.Undo();
            }
            RequestDirtSweep();
        }

        public override void Redo()
        {
            foreach (var cmd in _cmds)
            {
                cmd.Redo();
            }
            RequestDirtSweep();
        }

        /// <summary>
        /// Sorts User Actions by priority (higher indicates better chance/specificity of being the correct <see cref="UserAction"/>
        /// </summary>
        private static int CompareUserActionsByPriority(IUserAction x, IUserAction y)
        {
            // higher priority should come first
            return y.Priority.CompareTo(x.Priority);
        }
    }
}
