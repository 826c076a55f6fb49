/*
 * Generic undoable setter: a subclass passes a getter and a setter for one field. The constructor
 * records every construction's current value, Do writes the new value to all of them and Undo
 * writes each recorded value back. Each change is posted and followed by one dirt sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets one cloud extraction setting of type TSettings on several constructions; undo restores
    /// each construction's own earlier value.
    /// </summary>
    public abstract class SetCloudExtractionSettingCommand<TSettings, TValue> : CommandBase
        where TSettings : class, IBaseGeometryConstructionCloudExtractionSettings
    {
        private readonly TValue _newValue;
        private readonly Action<TSettings, TValue> _setter;
        /// <summary>
        /// Keyed by construction, so the list must not hold any construction twice; ToDictionary
        /// throws on a repeated key.
        /// </summary>
        private readonly Dictionary<GeometryConstruction, TValue> _previousValues;

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description { get; set; }

        public override Exception CanExecuteException =>
            Constructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        protected SetCloudExtractionSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, TValue newValue,
            Func<TSettings, TValue> getter, Action<TSettings, TValue> setter, string description)
            : base(facade)
        {
            _newValue = newValue;
            _setter = setter;
            Description = description;
            // ToList reads the given sequence once, so later changes to that sequence do not reach
            // the command.
            Constructions = constructions.ToList();
            // Earlier values are read now, so undo restores the state seen when the command was built.
            _previousValues = Constructions.ToDictionary(c => c, c => getter(GetSettings(c)));
        }

        /// <summary>
        /// The settings come from the construction's behavior settings view model and are cast to
        /// TSettings. A settings object of another type throws InvalidCastException, already in the
        /// constructor when it reads the earlier values.
        /// </summary>
        private TSettings GetSettings(GeometryConstruction construction) =>
            (TSettings)construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings;

        private void SetValue(GeometryConstruction construction, TValue value)
        {
            _setter(GetSettings(construction), value);
            PostChangesToToy(construction, false);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // A locked construction stops the command before any value is written.
            if (CanExecuteException != null)
                throw CanExecuteException;

            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }
    }
}
