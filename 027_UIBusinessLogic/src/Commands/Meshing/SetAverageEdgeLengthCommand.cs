/*
 * Changes the average edge length in a mesh maker's generator settings as an undoable command. Do
 * stores the current value before writing the new one, and Undo writes the stored value back. Both
 * then refresh the toy's view model if there is one, mark the toy dirty in the compute engine and
 * request a sweep. The command is refused while the toy is locked.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing
{
    public class SetAverageEdgeLengthCommand(IFacade facade, MeshMaker toy, double newVal) : CommandBase(facade)
    {
        readonly MeshMaker _toy = toy;
        readonly double _newValue = newVal;
        /// <summary>
        /// Set only by Do, so Undo restores the right value only after Do has run.
        /// </summary>
        double _oldValue;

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
            _oldValue = _toy.Settings.GeneratorSettings.AverageEdgeLength;
            _toy.Settings.GeneratorSettings.AverageEdgeLength = _newValue;
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override void Undo()
        {
            _toy.Settings.GeneratorSettings.AverageEdgeLength = _oldValue;
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override string Description
        {
            get { return CommandStrings.SetAverageEdgeLength; }
            // Assignments are discarded, so the text always comes from the localized string.
            set { }
        }
    }
}
