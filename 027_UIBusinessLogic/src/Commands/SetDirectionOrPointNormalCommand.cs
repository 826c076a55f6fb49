/*
 * Sets a direction on a mixed list of physical toys by splitting the list by kind. Point toys go
 * to a nested SetPointNormalCommand and all other toys to a nested SetDirectionCommand, each
 * created only when its group is non-empty. Undo and Redo forward to whichever nested commands
 * exist, point normals first. Every step ends with a dirt sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
    public class SetDirectionOrPointNormalCommand : CommandBase
    {
        public override Exception CanExecuteException
        {
            get
            {
                // The lock check covers the whole list before the split, so one locked toy of
                // either kind stops both nested commands.
                if (!Toys.Any(t => t.Locked))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        #region Constructor
        public SetDirectionOrPointNormalCommand(IFacade facade, List<PhysicalToy> toys, NVector3 newDirection)
            : base(facade)
        {
            Toys = toys;
            NewDirection = newDirection;
        }

        #endregion

        /// <summary>
        /// Read by CanExecuteException and Do; the public setter lets the list be replaced before
        /// Do runs.
        /// </summary>
        public List<PhysicalToy> Toys { get; set; }

        public NVector3 NewDirection { get; }

        #region Delegated Commands

        /// <summary>
        /// These stay null when their group is empty, and the ?. calls in Undo and Redo rely on
        /// that.
        /// </summary>
        private SetPointNormalCommand _setPtNormalCmd;
        private SetDirectionCommand _setDirectionCmd;
        #endregion

        #region Do, Undo and Redo

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            var pointToys = Toys.OfType<PointToy>().ToList();
            // Every toy lands in exactly one group: PointToy instances, including subclasses, or
            // the rest.
            var nonPointToys = Toys.Where(t => !(t is PointToy)).ToList();

            // For point normals, we must call a separate command
            if (pointToys.Any())
            {
                _setPtNormalCmd = new SetPointNormalCommand(Facade, pointToys, NewDirection, false);
                DoNestedCommand(_setPtNormalCmd, cancelToken);
            }

            if (nonPointToys.Any())
            {
                _setDirectionCmd = new SetDirectionCommand(Facade, nonPointToys, NewDirection);
                DoNestedCommand(_setDirectionCmd, cancelToken);
            }

            RequestDirtSweep();
        }

        public override void Undo()
        {
            _setPtNormalCmd?.Undo();
            _setDirectionCmd?.Undo();

            RequestDirtSweep();
        }

        public override void Redo()
        {
            _setPtNormalCmd?.Redo();
            _setDirectionCmd?.Redo();

            RequestDirtSweep();
        }

        #endregion



        public override string Description { get => CommandStrings.Set_Direction; set { } }

    }
}
