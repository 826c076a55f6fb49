/*
 * Sets the measurement limit value, or turns the limit on or off, for a set of constructions
 * through each construction's behavior settings view model. The shared base refuses to run when
 * any construction is locked. Do changes only constructions whose current setting differs from the
 * requested one, then replaces the stored list with the changed ones, so Undo and Redo touch
 * exactly what Do altered. If nothing changed, the command marks itself not undoable. Every write
 * requests a refresh of the settings view model and notifies the instrument manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command will adjust the value of __all__ measurement limits that match a certain criteria.
    /// </summary>
    public abstract class MeasurementLimitCommand:CommandBase 
    {
        /// <summary>
        /// Starts as the caller's list, possibly with repeats. After a Do that changed something,
        /// it holds only the changed constructions, in the order they were met.
        /// </summary>
        protected List<Construction> _constructions;
        /// <summary>
        /// Cleared by Do when no construction needed a change. Both subclasses report it as
        /// Undoable.
        /// </summary>
        protected bool _canUndo = true;

        protected MeasurementLimitCommand(IFacade facade, IEnumerable<Construction> constructions):base(facade)
        {
            _constructions = constructions.ToList();
        }

        public override Exception CanExecuteException
        {
            get
            {
                // One locked construction blocks the whole command. An empty list gives null, so
                // the command may run.
                var oneOrMoreLocked = _constructions.Any(t => t.Locked );
                return !oneOrMoreLocked ? null : new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }
    }


    public class SetMeasurementLimitCommand : MeasurementLimitCommand {

        public override string Description { get; set; } = CommandStrings.Set_Measurement_Limit;
        private readonly int _newValue;
        /// <summary>
        /// Filled in the same order as the changed-constructions list. Once Do has replaced the
        /// list, index i holds the old limit of _constructions[i].
        /// </summary>
        private readonly List<int> _originalValues = new List<int>();

        public SetMeasurementLimitCommand(IFacade facade, IEnumerable<Construction> constructions, int newValue)
            : base(facade, constructions)
        {
            _newValue = newValue;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;
            var changedConstructions = new List<Construction>();
            foreach(var construction in _constructions)
            {
                var vm = construction.GetConstructionBehaviorSettingsViewModel(Facade);
                //This command was being executed (through grid edit) even when the value didn't change, so adding a check here.
                if (vm.MeasurementLimit != _newValue)
                {
                    changedConstructions.Add(construction);
                    _originalValues.Add(vm.MeasurementLimit);
                    SetChangedConstruction(construction, vm, _newValue);
                }
            }

            // Example: A has limit 5, B has 10, and the new value is 10. Only A changes, so
            // _constructions becomes [A] and _originalValues becomes [5], and Undo sets A back to
            // 5.
            if (!changedConstructions.Any())
            {
                _canUndo = false;
                return;
            }

            // Some constructions in the list could be the same construction. In this case we'll update the list
            // with duplicates removed
            _constructions = changedConstructions;
        }

        public override void Undo()
        {
            // Relies on _constructions and _originalValues having matching lengths, which holds
            // after a Do that changed at least one construction.
            for (var i = 0; i < _constructions.Count; i++)
                SetChangedConstruction(_constructions[i], newValue:_originalValues[i]);
        }

        public override void Redo()
        {
            foreach (var construction in _constructions)
                SetChangedConstruction(construction, newValue:_newValue);
        }

        /// <summary>
        /// Do passes the view model it already fetched, which avoids a second lookup. Undo and Redo
        /// pass none, so it is fetched here.
        /// </summary>
        private void SetChangedConstruction(Construction construction, IConstructionBehaviorSettingsViewModel settingsVm = null, int newValue = 0)
        {
            if(settingsVm == null)
                settingsVm = construction.GetConstructionBehaviorSettingsViewModel(Facade);
            settingsVm.MeasurementLimit = newValue;
            Facade.RequestRefresh(settingsVm);
            this.Facade.InstManager.OnMeasurementLimitChanged(construction);
        }

        protected override bool Undoable
        {
            get { return _canUndo; }
        }
        
    }

    public class SetMeasurementLimitEnabledCommand : MeasurementLimitCommand
    {
        private readonly bool _newValue;
        
        public SetMeasurementLimitEnabledCommand(IFacade facade, IEnumerable<Construction> constructions, bool newValue)
            : base(facade, constructions)
        {
            _newValue = newValue;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            var changedConstructions = new List<Construction>();
            foreach (var construction in _constructions)
            {
                var vm = construction.GetConstructionBehaviorSettingsViewModel(Facade);
                // A repeated construction is flipped the first time it is seen. The second time,
                // it already matches _newValue and is skipped, so it is not flipped back.
                if (vm.IsMeasurementLimitEnabled != _newValue)
                {
                    changedConstructions.Add(construction);
                    ToggleChangedConstruction(construction, vm);
                }
            }
            
            if (!changedConstructions.Any())
            {
                _canUndo = false;
                return;
            }

            // Some constructions in the list could be the same construction. In this case we'll update the list
            // with duplicates removed
            _constructions = changedConstructions;
        }

        public override void Undo()
        {
            // Flipping each changed construction restores its old state, because Do flipped only
            // constructions whose flag differed from _newValue.
            foreach (var construction in _constructions) 
                ToggleChangedConstruction(construction);
        }
        
        public override void Redo()
        {
            // A flip is its own inverse, so redo repeats the undo flip.
            Undo();
        }

        private void ToggleChangedConstruction(Construction construction, IConstructionBehaviorSettingsViewModel settingsVm = null)
        {
            if (settingsVm == null)
                settingsVm = construction.GetConstructionBehaviorSettingsViewModel(Facade);
            settingsVm.IsMeasurementLimitEnabled = !settingsVm.IsMeasurementLimitEnabled;
            Facade.RequestRefresh(settingsVm);
            this.Facade.InstManager.OnMeasurementLimitChanged(construction);
        }

        protected override bool Undoable
        {
            get { return _canUndo; }
        }

        public override string Description
        {
            get => string.Format(CommandStrings.EnableOrDisableMeasurementLimitFormatString,
                _newValue ? Strings.Enable : Strings.Disable);
            set { }
        }
    }
}
