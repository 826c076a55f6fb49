/*
 * Changes the DistanceWrongPoint value of a mesh maker's generator settings and can take the
 * change back. Do captures the present value, stores the new one and triggers a view-model refresh
 * plus a dirty mark and sweep request in the compute engine. Undo writes the captured value and
 * triggers the same follow-up. The command cannot run while the toy is locked, and it may be
 * cancelled.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing
{
    public class SetDistanceWrongPointCommand(IFacade facade, MeshMaker toy, double newVal) : CommandBase(facade)
    {
        private readonly MeshMaker _toy = toy;
        private readonly double _newValue = newVal;
        /// <summary>
        /// Captured in Do; before Do runs it is 0, so Undo is meant only after Do.
        /// </summary>
        private double _oldValue;


        public override Exception? CanExecuteException
        {
            get
            {
                if (!_toy.Locked)
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public override IProgressDialogBehavior ProgressDialogBehavior =>
            base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        public override void Do(CancellationToken cancelToken = default)
        {
            _oldValue = _toy.Settings.GeneratorSettings.DistanceWrongPoint;
            _toy.Settings.GeneratorSettings.DistanceWrongPoint = _newValue;
            // When no view model exists for the toy the refresh is skipped, while the new setting
            // and the recompute request still go ahead.
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override void Undo()
        {
            _toy.Settings.GeneratorSettings.DistanceWrongPoint = _oldValue;
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override string Description
        {
            get { return CommandStrings.SetDistanceWrongPoint; }
            set { }
        }
    }
}
