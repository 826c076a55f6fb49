/*
 * Changes the length unit used by the building's display formatter, with undo. The old unit is
 * read in the constructor, so Undo restores the unit that was present when the command was
 * created. Do and Undo only assign the formatter's LengthUnits.
 */
using System.Threading;
using GARSALIA.Core;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    using System;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.Base;
    using UI.Interfaces.Data;

    public class SetWorkingLengthUnitCommand : CommandBase
    {
        private UnitOfLength.UnitType newValue;
        private readonly UnitOfLength.UnitType oldValue;

        /// <summary>
        /// No lock check is made, since no toy is changed.
        /// </summary>
        public override Exception CanExecuteException => null;

        public UnitOfLength.UnitType NewUnit
        {
            get { return newValue; }
            private set { newValue = value; }
        }

        public SetWorkingLengthUnitCommand(IFacade facade, UnitOfLength.UnitType newValue) : base(facade)
        {
            NewUnit = newValue;
            oldValue = facade.Building.Converter.DisplayFormatter.LengthUnits;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            Facade.Building.Converter.DisplayFormatter.LengthUnits = NewUnit;
        }

        public override void Undo()
        {
            Facade.Building.Converter.DisplayFormatter.LengthUnits = oldValue;
        }

        public override string Description
        {
            get { return CommandStrings.Working_units_change; }
            set { }
        }
    }
}
