/*
 * Turns the use-min-coverage-value flag on or off for a group of geometry constructions, with
 * undo. Do checks the locks, records each construction's current flag, and then writes the new
 * flag through SetValue. SetValue also posts the change to the toy. Undo writes the recorded flags
 * back through the same method.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    public class SetUseMinCoverageValueCommand : CommandBase
    {
        private readonly bool _newValue;
        /// <summary>
        /// Refilled on each Do, so it holds the flags found just before the change; Undo relies on
        /// Do having run first.
        /// </summary>
        private Dictionary<GeometryConstruction, bool> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                return Constructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public SetUseMinCoverageValueCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions,
            bool newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
        }

        private void SetValue(GeometryConstruction construction, bool value)
        {
            construction.GetConstructionBehaviorViewModel(Facade).UseMinCoverageValue = value;
            PostChangesToToy(construction);
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // ToDictionary throws if the sequence holds the same construction twice.
            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorViewModel(Facade).UseMinCoverageValue);
            Constructions.ForEach(c => SetValue(c, _newValue));
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
        }

        public override string Description { get; set; }
    }
}
