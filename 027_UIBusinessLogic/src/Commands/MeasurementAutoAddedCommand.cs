/*
 * Records, as one undoable step, a measurement that automatically ran other commands and created
 * cubbies, together with the measurement controller state before and after it. Do changes nothing.
 * Undo restores the starting target, projection plane and next names, undoes the automatic
 * commands in reverse and deletes the created cubbies; Redo does the opposite in mirrored order.
 * The delete command is built on the first Undo and then reused, so Redo depends on an Undo having
 * run before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class MeasurementAutoAddedCommand : CommandBase
    {
        private readonly List<ICommandBase> _autoCommands;
        private readonly List<Cubby> _createdCubbies;
        private DeleteCommand _deleteCmd;
        private readonly string _startingFeatureName;
        private readonly string _endingFeatureName;
        private readonly string _startingMeasurementName;
        private readonly string _endingMeasurementName;
        private readonly IMeasurementTarget _startingMeasurementTarget;
        private readonly IMeasurementTarget _endingMeasurementTarget;
        private readonly ConstructionHelper<PlaneToy> _startingProjectionPlane;
        private readonly ConstructionHelper<PlaneToy> _endingProjectionPlane;


        public override Exception CanExecuteException => null;

        public MeasurementAutoAddedCommand(IFacade facade, Instrument instrument, IEnumerable<ICommandBase> autoCommands, IEnumerable<Cubby> createdCubbies, string startingFeatureName, string endingFeatureName, string startingMeasurementName, string endingMeasurementName, IMeasurementTarget startingMeasurementTarget, IMeasurementTarget endingMeasurementTarget, ConstructionHelper<PlaneToy> startingProjectionPlane, ConstructionHelper<PlaneToy> endingProjectionPlane) : base(facade)
        {
            Instrument = instrument;
            // The automatic commands are expected in the order they ran. The first Undo reverses
            // the list in place, and each later Undo or Redo flips it again.
            _autoCommands = autoCommands.ToList();
            _createdCubbies = createdCubbies.ToList();
            _startingFeatureName = startingFeatureName;
            _endingFeatureName = endingFeatureName;
            _startingMeasurementName = startingMeasurementName;
            _endingMeasurementName = endingMeasurementName;
            _startingMeasurementTarget = startingMeasurementTarget;
            _endingMeasurementTarget = endingMeasurementTarget;
            _startingProjectionPlane = startingProjectionPlane;
            _endingProjectionPlane = endingProjectionPlane;
        }

        public Instrument Instrument { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
        }

        public override void Undo()
        {
            // The instrument's view model supplies the measurement controller whose state is
            // restored; without one, the undo fails before anything is changed.
            var ivm = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
            if (ivm == null)
                throw new CommandFailureException(CommandStrings.UnableToUndoRedoMeasurement);
            var mgr = ivm.MeasurementController;
            mgr.SetMeasurementTarget(_startingMeasurementTarget);
            // The plane is taken from the helper's Current value when Undo runs, not when the
            // command was built.
            mgr.ProjectionSettings.ProjectionPlane = _startingProjectionPlane.Current;
            mgr.NextFeatureName = _startingFeatureName;
            mgr.NextMeasurementName = _startingMeasurementName;
            _autoCommands.Reverse();
            foreach (var cmd in _autoCommands)
                cmd.Undo();

            // The displays are refreshed only after both names are set and the automatic commands
            // are undone.
            Facade.RequestRefresh(mgr.NextFeatureNameDisplay);
            Facade.RequestRefresh(mgr.NextMeasurementNameDisplay);

            // The first Undo creates and runs a nested delete of the created cubbies. Later Undos
            // redo that same command, keeping one deletion record.
            if (_deleteCmd == null)
            {
                _deleteCmd = new DeleteCommand(Facade, _createdCubbies, DeletionMode.Default);

                DoNestedCommand(_deleteCmd, CancellationToken.None);
            }
            else
            {
                _deleteCmd.Redo();
            }

            RequestDirtSweep();
        }

        public override void Redo()
        {
            // Undoing the delete brings the created cubbies back before the automatic commands are
            // redone and the ending state is applied.
            _deleteCmd.Undo();
            var ivm = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(Instrument);
            if (ivm == null)
                throw new CommandFailureException(CommandStrings.UnableToUndoRedoMeasurement);
            _autoCommands.Reverse();
            foreach (var cmd in _autoCommands)
                cmd.Redo();
            var mgr = ivm.MeasurementController;
            // The ending target and names are set after the commands are redone, so the controller
            // ends in the recorded post-measurement state.
            mgr.SetMeasurementTarget(_endingMeasurementTarget);
            mgr.ProjectionSettings.ProjectionPlane = _endingProjectionPlane.Current;
            mgr.NextFeatureName = _endingFeatureName;
            mgr.NextMeasurementName = _endingMeasurementName;
            Facade.RequestRefresh(mgr.NextFeatureNameDisplay);
            Facade.RequestRefresh(mgr.NextMeasurementNameDisplay);

            RequestDirtSweep();
        }

        public override string Description
        {
            get;
            set;
        }
    }
}
