/*
 * Sets the border improvement flag in a mesh maker's generator settings, with undo. Do remembers
 * the previous flag and writes the new one. It then refreshes the toy's view model when one exists
 * and has the compute engine mark the toy dirty and run a sweep. Undo puts the remembered flag
 * back and repeats the same three steps. A locked toy blocks the command.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing
{
    public class SetBorderImprovementCommand(IFacade facade, MeshMaker toy, bool newVal) : CommandBase(facade)
    {
        private readonly MeshMaker _toy = toy;
        private readonly bool _newValue = newVal;
        /// <summary>
        /// Written by Do before the new flag is set; Undo depends on that having happened.
        /// </summary>
        private bool _oldValue;


        public override Exception? CanExecuteException
        {
            get
            {
                // An unlocked toy returns null, meaning the command may run; a locked toy yields a
                // failure exception with a localized message.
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
            _oldValue = _toy.Settings.GeneratorSettings.BorderImprovement;
            _toy.Settings.GeneratorSettings.BorderImprovement = _newValue;
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override void Undo()
        {
            _toy.Settings.GeneratorSettings.BorderImprovement = _oldValue;
            Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();
            Building.ComputeEngine.MarkDirty(_toy);
            Building.ComputeEngine.RequestSweep();
        }

        public override string Description
        {
            get { return CommandStrings.SetBorderImprovement; }
            set { }
        }

    }
}
