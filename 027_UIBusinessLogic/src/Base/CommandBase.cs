using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Graphics;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using UI.Localization;

namespace UI.BusinessLogic.Base
{
    /// <summary>
    /// Base class for commands that handles the "nested" commands attached to to the
    /// master command. This relieves the command itself from being responsible for breaking
    /// down the command into sub commands.
    /// </summary>
    public abstract class CommandBase : GarsaliaLightVmBase, ICommandBase, IBlockSweeps
    {
        /// <summary>
        /// Description text for internal commands that are not meant to be exposed.
        /// </summary>
        protected const string InternalCommand = "Internal command. Should not be exposed. Command refactor should address this type of internal command.";

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CommandBase");

        private IProgressDialogStatusUpdater _statusUpdater;
        private ICommandRunner _runner;
        private bool _signaledAlready;

        public abstract Exception CanExecuteException { get; }

        /// <summary>
        /// Records completed nested commands in execution order; undo depends on this order.
        /// </summary>
        protected readonly List<ICommandBase> _nestedCommands = new List<ICommandBase>();

        public bool LastResult { get; set; } = true;

        /// <summary>
        /// Primary body of command operation. You should execute your core work in this method. During
        /// this method you can use the NestedCommand and AddToUndo methods to objectize atomic
        /// operations and the command's status is updated. THIS METHOD SHOULD ALWAYS CHECK THE CanExecuteException
        /// AND PROPERLY THROW IT. IT SHOULD THROW IT WITH THE EXPLICIT PARAMETERIZATION: throw CanExecuteException.
        /// IT IS REQUIRED TO COMPLY WITH THE UNDO/REDO SUPPORT.
        /// </summary>
        public abstract void Do(CancellationToken cancelToken = default(CancellationToken));

        protected CommandBase(IFacade facade)
        {
            Facade = facade;
        }

        public virtual IFacade Facade { get; set; }

        /// <summary>
        /// Please override this in your command to have it show up in the UI
        /// </summary>
        public abstract string Description { get; set; }

        public virtual IUpdateProgressViewModel ProgressUpdater => null;

        /// <summary>
        /// Created lazily once, from ProgressDialogBehavior as it is on the first access.
        /// </summary>
        public IProgressDialogStatusUpdater StatusUpdater => _statusUpdater ?? (_statusUpdater = new StatusUpdater(ProgressDialogBehavior));

        public ICommandRunner Runner
        {
            get
            {
                // If we have been assigned our own runner and it says it can run us,
                // use the runner we have been assigned.
                return _runner?.CanRun(this) == true ? _runner : Facade?.CommandRunner;
            }

            set { _runner = value; }
        }

        protected IGraphicsPaneMgr _gfxPaneMgr => Facade.GraphicsPaneMgr;
        protected ICadHelper CadHelper => Facade?.CadHelper;
        
        private bool _canUndo = true;
        public bool CanUndo
        {
            // Both the settable flag and the subclass's Undoable must be true.
            get => _canUndo && (Undoable);
            set => _canUndo = value;
        }

        /// <summary>
        /// Override in derived commands when <see cref="Undo"/> is overridden
        /// </summary>
        protected virtual bool Undoable => true;

        public virtual void Undo()
        {
        }

        public virtual void Redo()
        {
            // The default redo simply runs the command again with no cancellation.
            Do();
        }

        public Task Run()
        {
            return Runner.Run(this);
        }

        public Exception LastException { get; set; }

        public MetrologyBuilding Building => Facade.Building;

        public sealed override string ToString()
        {
            return Description ?? GetType().Name;
        }

        public virtual string IconResource => "BlankControlTemplate";

        public virtual bool IsCancelable { get; }

        protected void PostChangesToToy(Toy toy, bool requestSweep = true,
            bool onThingChangeToy = true)
        {
            // Marks the toy dirty without asking for recomputation right away; the sweep below
            // does that unless BlockSweeps is set.
            if (onThingChangeToy)
                Building.ComputeEngine.MarkDirty(toy, false);

            if (requestSweep)
                RequestDirtSweep();
        }

        protected (Cubby cubby, bool isNew) GetOrAddInputBucketSynchronously(Toy toy, PrescribedChild prescribedChild, CancellationToken cancelToken)
        {
            // Reuses an existing input bucket; only when none exists is a new one created,
            // reported by isNew.
            if (toy.GetPrescribedChild(prescribedChild)?.GetToy() is MetrologyBuildingToy mbToy)
                return (mbToy.GetFirstHolderOfMe(), false);

            var cmd = new CreateInputBucketCommand(Facade, toy, prescribedChild);
            cmd.Do(cancelToken);
            return (cmd.FirstNewCubbyCreated, true);
        }

        /// <summary>
        /// A fresh read-only wrapper each call, so callers cannot change the list.
        /// </summary>
        public IReadOnlyList<ICommandBase> NestedCommands => 
            new ReadOnlyCollection<ICommandBase>(_nestedCommands);

        protected virtual TType DoNestedCommand<TType>(TType cmd, CancellationToken cancelToken) where TType : ICommandBase
        {
            // The same instance is never run or recorded twice.
            if (_nestedCommands.Contains(cmd))
                return cmd;

            cmd.Facade = Facade;
            // Nested commands never sweep by themselves; the outer command sweeps once at the end.
            cmd.BlockSweeps = true;

            try
            {
                cmd.Do(cancelToken);
            }
            catch (Exception e)
            {
                cmd.LastException = e;
                cmd.LastResult = false;
                logger.Error($"Exception thrown while executing command {cmd.Description}. Exception message was:");
                logger.Error(e.Message);
                if (e.InnerException != null)
                {
                    logger.Error("The exception had an inner exception:");
                    logger.Error(e.InnerException.Message);
                }
                // The exception is rethrown after logging, and the failed command is not added to
                // the nested list.
                throw;
            }
            _nestedCommands.Add(cmd);
            return cmd;
        }

        public virtual bool BlockSweeps { get; set; }

        protected void RequestDirtSweep()
        {
            // Skipped while nested so one parent sweep covers all its children.
            if (BlockSweeps) return;
            
            Building.ComputeEngine.RequestSweep(default(CancellationToken));
        }

        public DateTime LastStart { get; set; }
        public DateTime LastEnd { get; set; }

        public virtual IProgressDialogBehavior ProgressDialogBehavior => CreateDefaultProgressDialogBehavior();

        /// <summary>
        /// The implementation of the base class behavior. Provides an explicit
        /// way to get at the base implementation unchanged after a subclass overrides and
        /// changes it.
        /// </summary>
        /// <returns></returns>
        protected ViewModels.Dialogs.ProgressDialogBehavior CreateDefaultProgressDialogBehavior()
        {
            return new ProgressDialogBehavior
            {
                LocalizedHeader = Strings.Please_Wait___,
                LocalizedMessage = String.Format(CommandStrings._0__in_progress___, Description),
                DialogStartDelayMs = 1000,
                IsModal = true
            };
        }

        protected ILicenseAndAnalyticsWrapper Analytics => Injector.GetInstance<ILicenseAndAnalyticsWrapper>();

        /// <summary>
        /// Should be called from a location that is safe to call, such as in the Do() method of a command.
        /// </summary>
        /// <param name="analyticKey"></param>
        protected void SignalAnalytics(string analyticKey)
        {
            // Reports at most once per command instance and never during unit tests.
            if (Globals.InUnitTest || _signaledAlready)
                return;

            if (analyticKey is null)
                return;

            _signaledAlready = true;
            Analytics.SignalFeatureUse(analyticKey);
        }

        /// <summary>
        /// A toy with no underlying toy counts as unlocked.
        /// </summary>
        private bool IsLocked(IExposeToy toy) { return toy.GetToy()?.Locked ?? false; }

        protected bool AnyLocked(IEnumerable<IExposeToy> toys) { return toys.Any(IsLocked); }

        /// <summary>
        /// Returns null when the toy is not locked, so callers can use this as CanExecuteException.
        /// </summary>
        protected Exception AreToysLockedException(IExposeToy toy)
        {
            if (!IsLocked(toy))
                return null;

            return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
        }

        protected Exception AreToysLockedException(IEnumerable<IExposeToy> toys)
        {
            if (!AnyLocked(toys))
                return null;

            return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
        }
    }
}
