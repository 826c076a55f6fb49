/*
 * Replaces one toy with another in the building while keeping the old toy's holders. Undo performs
 * the replacement in the opposite direction.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class SwapToyCommand : CommandBase
    {
        private readonly Toy _oldToy;
        private readonly Toy _newToy;

        /// <summary>
        /// The command is blocked if either toy is locked. Do throws this exception, while Undo
        /// runs without checking it.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                if (_oldToy.Locked || _newToy.Locked)
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        public SwapToyCommand(IFacade facade, Toy oldToy, Toy newToy) : base(facade)
        {
            _oldToy = oldToy;
            _newToy = newToy;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // The same ToySwapChildrenAction is passed here and in Undo.
            Facade.Building.ReplaceToyKeepingExistingHolders(_oldToy, _newToy,
                ToySwapChildrenAction.JustDeleteTheChildren);
            RequestDirtSweep();
        }

        public override void Undo()
        {
            Facade.Building.ReplaceToyKeepingExistingHolders(_newToy, _oldToy,
                ToySwapChildrenAction.JustDeleteTheChildren);
            RequestDirtSweep();
        }

        /// <summary>
        /// The setter discards any value, so the description is always NotApplicable.
        /// </summary>
        public override string Description { get => CommandStrings.NotApplicable; set { } }
    }
}
