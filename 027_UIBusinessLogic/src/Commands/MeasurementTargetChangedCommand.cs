/*
 * Moves an instrument's measurement target from an old target to a new one and keeps plane
 * visibility and graphics in step. Do waits for each target's geometry sweep and bakes an unlocked
 * automatic old construction into its actual behavior. It hides the plane object chosen for the
 * old target, shows the one for the new target, and keeps each nested change in one list. Undo and
 * Redo replay that list in reverse or forward order, then request a sweep and refresh graphics.
 * The refresh covers the instrument, the criteria panel when the instrument holds the primary HUD,
 * and the view models around both targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class MeasurementTargetChangedCommand : CommandBase
    {
        private readonly IMeasurementTarget _oldTgt;
        private readonly IMeasurementTarget _newTgt;
        private readonly Instrument _instrument;

        public override Exception CanExecuteException => null;

        public MeasurementTargetChangedCommand(IFacade facade, IMeasurementTarget oldTarget, IMeasurementTarget newTarget, Instrument instrument)
            : base(facade)
        {
            _oldTgt = oldTarget;
            _newTgt = newTarget;
            _instrument = instrument;
        }

        /// <summary>
        /// Filled by Do in execution order. Undo reverses it in place to undo the newest first, and
        /// Redo reverses it back, so each call flips the order.
        /// </summary>
        private readonly List<ICommandBase> _commands = new List<ICommandBase>();

        public override void Do(CancellationToken cancelToken = default)
        {
            var oldConstruction = _oldTgt as GeometryConstruction;
            Toy visTarg;
            if (oldConstruction != null)
            {
                // Changing the measurement target can clear the geometry of a surface and its derived features.
                // Waiting for the sweep to finish makes sure the geometry isn't empty while figuring out
                // what to set as visible; it is swept and cleared again later, but with fewer steps.
                Building.ComputeEngine.WaitToFinishSweeping(oldConstruction);

                if (oldConstruction.Behavior is AutoFeatureBehavior && !oldConstruction.Locked)
                {
                    // BakeBehaviorCommand swaps the automatic behavior for the one it currently
                    // resolves to. Because it is nested and listed, this swap is reversed with the
                    // rest on Undo.
                    var actual = oldConstruction.GetActualBehavior();
                    var setManual = new BakeBehaviorCommand(Facade, oldConstruction, oldConstruction.Behavior, actual);
                    DoNestedCommand(setManual, cancelToken);
                    _commands.Add(setManual);
                    RequestDirtSweep();
                }
                visTarg = null;
                // For a plane, the object to hide depends on where it sits. Under an offset input
                // bucket the construction itself is hidden; otherwise its input bucket is hidden
                // if it has one.
                if (oldConstruction.GetActualBehavior() is PlaneBehavior)
                {
                    var inpBucket = oldConstruction.GetFirstInstanceOfTypeInFirstPathToRoot<InputBucket>();
                    if (inpBucket?.GetFirstHolderOfMe().ChildTag == PrescribedChild.OffsetInputBucket)
                    {
                        visTarg = oldConstruction;
                    }
                    else
                    {
                        var inPlane = oldConstruction.GetInputBucket();
                        if (inPlane != null) visTarg = inPlane;
                    }
                }
                if (visTarg != null)
                {
                    var hideCmd = new SetVisibilityCommand(Facade, new HashSet<Toy> { visTarg }, VisibilityState.Hidden);
                    DoNestedCommand(hideCmd, cancelToken);
                    _commands.Add(hideCmd);
                }
            }
            // Reset so the old target's plane isn't made visible when the new target isn't a
            // plane.
            visTarg = null;
            var constr = _newTgt as GeometryConstruction;
            if (constr != null)
            {
                Building.ComputeEngine.WaitToFinishSweeping(constr);
                // The same selection is made as for the old target, but the chosen object is made
                // visible.
                if (constr.GetActualBehavior() is PlaneBehavior)
                {
                    var inpBucket = constr.GetFirstInstanceOfTypeInFirstPathToRoot<InputBucket>();
                    if (inpBucket?.GetFirstHolderOfMe().ChildTag == PrescribedChild.OffsetInputBucket)
                    {
                        visTarg = constr;
                    }
                    else
                    {
                        var inPlane = constr.GetInputBucket();
                        if (inPlane != null) visTarg = inPlane;
                    }
                }
                if (visTarg != null)
                {
                    var hideCmd = new SetVisibilityCommand(Facade, new HashSet<Toy> { visTarg }, VisibilityState.Visible);
                    DoNestedCommand(hideCmd, cancelToken);
                    _commands.Add(hideCmd);
                }
            }
            UpdateGraphicsAndUi();
        }

        public override void Undo()
        {
            _commands.Reverse();
            foreach (var cmd in _commands)
                cmd.Undo();
            RequestDirtSweep();
            UpdateGraphicsAndUi();
        }

        public override void Redo()
        {
            _commands.Reverse();
            foreach (var cmd in _commands)
                cmd.Redo();
            RequestDirtSweep();
            UpdateGraphicsAndUi();
        }

        public override string Description
        {
            get;
            set;
        }

        private void UpdateGraphicsAndUi()
        {
            var sourceVM = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(_instrument);
            // Without a view model for the instrument, every toy view model is refreshed instead
            // of the targeted set.
            if (sourceVM != null)
            {
                // The unspecified update level and false are passed through unchanged to the graphics manager.
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(sourceVM.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
                // Waits for the new target's view model. The criteria panel gets it only for the
                // primary HUD instrument, only when it exposes criteria, and never in unit tests.
                var measTargVM = Facade.ViewModelManager.WaitForToyToBeWrapped((Toy)_newTgt);
                // HACK: Since the view isn't model-driven yet, we have to update the criteria panel
                if (sourceVM.LiveInstrument?.PrimaryHudModel == true && measTargVM is ICriteria measTargCriteria && !Globals.InUnitTest)
                    ((PushToCriteriaPanelUserAction)Facade.UserActions.PushToCriteriaPanelUserAction).PushToCriteriaPanel(new List<IExposeToy> { measTargCriteria }, false);
                UpdateGraphicsBasedOnTargetChange(measTargVM);
            }
            else
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.AllToyViewModels, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            Facade.InstManager.InstrumentCamera.ForceUpdate();
        }

        private void UpdateGraphicsBasedOnTargetChange(IToyViewModel newTargetVm)
        {
            // If either side is missing there is no pair to narrow to, so every toy view model is
            // refreshed.
            if (_oldTgt == null || _newTgt == null)
            {
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.AllToyViewModels, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
                return;
            }
            // A target that isn't computable is replaced by the first computable it feeds, falling
            // back to the target itself. For example, a target that only feeds one computation
            // resolves to that computation.
            Toy oldTgt = _oldTgt is IComputable ? (Toy)_oldTgt : (Toy)((GARSALIA.Data.Framework.Thing)_oldTgt).GetFirstComputableForWhichIAmAnInput() ?? (Toy)_oldTgt;
            Toy newTgt = _newTgt is IComputable ? (Toy)_newTgt : (Toy)((GARSALIA.Data.Framework.Thing)_newTgt).GetFirstComputableForWhichIAmAnInput() ?? (Toy)_newTgt;

            var oldTargVM = Facade.ViewModelManager.ViewModelForToy(oldTgt);
            var newTargVM = Facade.ViewModelManager.ViewModelForToy(newTgt);
            var vmsToUpdate = new List<IToyViewModel> { oldTargVM, newTargVM };
            // Descendant view models of each target's holding cubby are added so that dependent
            // items redraw along with the targets. A cubby without a view model is skipped.
            var oldTgtCubby = Facade.ViewModelManager.ViewModelForCubby(oldTgt.GetFirstHolderOfMe());
            if (oldTgtCubby != null)
                vmsToUpdate.AddRange(oldTgtCubby.GetWrappedDescendantToyViewModels());
            var newTgtCubby = Facade.ViewModelManager.ViewModelForCubby(newTgt.GetFirstHolderOfMe());
            if (newTgtCubby != null)
                vmsToUpdate.AddRange(newTgtCubby.GetWrappedDescendantToyViewModels());

            Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(vmsToUpdate, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }
    }
}
