/*
 * Sets which MeshHoleFillMethod a mesh maker's generator uses, stored in its FillNonRegularHoles
 * setting, as an undoable command. Do saves the current method, applies the new one, refreshes the
 * toy's view model if any and asks the compute engine to mark the toy dirty and sweep. Undo
 * restores the saved method the same way. A locked toy makes CanExecuteException return a failure
 * instead of null.
 */
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing
{
    public class SetHoleFillMethodCommand(IFacade facade, MeshMaker toy, MeshHoleFillMethod newVal) : CommandBase(facade)
    {
        readonly MeshMaker _toy = toy;
        readonly MeshHoleFillMethod _newValue = newVal;
        /// <summary>
        /// Holds the method seen by Do; Undo writes it back, so it is valid only after Do.
        /// </summary>
        MeshHoleFillMethod _oldValue;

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
            _oldValue = _toy.Settings.GeneratorSettings.FillNonRegularHoles;
            _toy.Settings.GeneratorSettings.FillNonRegularHoles = _newValue;
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override void Undo()
        {
            _toy.Settings.GeneratorSettings.FillNonRegularHoles = _oldValue;
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override string Description
        {
            // The setter does nothing, so the localized fill-holes text is always returned.
            get { return CommandStrings.SetFillHolesMethod; }
            set { }
        }
    }
}
