using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Adds a PlayToy to the MetrologyBuilding if required, adds an instance of the Toy to the PlayScheduleView, at the given index
    /// </summary>
    public class AddPlayToyCommand<T> : CommandWithToyResult<T> where T : PlayToy, new()
    {
        private readonly Toy _parent;
        private readonly string _newName;
        private readonly int _index;
        private readonly bool _checkNameUniqueness;

        /// <summary>
        /// Any derived classes should override this in order to say why a particular combination of Commands cannot be executed.
        /// If exception is thrown, the Command is deemed not executable. 
        /// </summary>
        public override Exception CanExecuteException => null;

        public AddPlayToyCommand(IFacade facade, string newName, Toy parent, string undoDescription, int index = -1, bool checkNameUniqueness = true)
            : base(facade)
        {
            // A null parent means the active play list at construction time.
            _parent = parent ?? facade.PlayToysManager.ActivePlayList;
            _newName = newName;
            _index = index;
            _checkNameUniqueness = checkNameUniqueness;
        }

        public override string Description
        {
            get { return string.Format(Strings.Add_0_Action, _newName); }
            set { }
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // When the state forbids new play toys, Do records LastResult false and adds nothing
            // to undo.
            if (AllowCreationOfNewPlayToys == false)
            { 
                LastResult = false;
                return;
            }

            // Toys are expected to have no data in themselves
            var freshToy = new T();
            freshToy.DisplayName = _newName;

            // An index of -1 is passed through unchanged to AddToy.
            var cubby = Facade.Building.AddToy(_parent, _newName, freshToy, _index, _checkNameUniqueness);
            AddToUndo(cubby, cancelToken);

            RequestDirtSweep();
        }

        private bool AllowCreationOfNewPlayToys => Facade.State.AllowCreationOfNewPlayToys;
    }
}
