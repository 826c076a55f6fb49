using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command is used to make a PlayToy active automatically after its been added to the PlaySchedule
    /// </summary>
    public class AddPlayToyAndSetActiveCommand : CommandBase
    { 
        private readonly ICommandWithToyResult _addPlayToyCmd;
        private SetActivePlayToyCommand _setActive;

        /// <summary>
        /// Any derived classes should override this in order to say why a particular combination of Commands cannot be executed.
        /// If exception is thrown, the Command is deemed not executable.
        /// </summary>
        public override Exception CanExecuteException => null;

        /// <summary>
        /// Adds a <see cref="PlayToy"/> and sets it active in the <see cref="PlayScheduleView"/>
        /// </summary>
        public AddPlayToyAndSetActiveCommand(IFacade facade, ICommandWithToyResult addPlayToyCmd) : base(facade)
        {
            _addPlayToyCmd = addPlayToyCmd;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // The add must run before SetActive is built, because SetActive needs the created toy.
            _addPlayToyCmd.Do(cancelToken);
            _setActive = new SetActivePlayToyCommand(Facade, _addPlayToyCmd.GetToy() as PlayToy,true);
            _setActive.Do(cancelToken);
        }

        public override void Undo()
        {
            // Undo goes in reverse order: the toy stops being active before it is removed. Redo
            // re-adds it first.
            _setActive.Undo();
            _addPlayToyCmd.Undo();
        }

        public override void Redo()
        {
            _addPlayToyCmd.Redo();
            _setActive.Redo();
        }

        /// <summary>
        /// No description is set here, so it stays null unless a caller assigns one.
        /// </summary>
        public override string Description { get; set; }
    }
}
