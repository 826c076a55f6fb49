/*
 * Applies one cloud extraction tolerance to a set of geometry constructions, reversibly. The old
 * tolerances are read through each construction's behavior settings view model when the command is
 * created and stored per construction. Do throws if any construction is locked; otherwise it sets
 * the new tolerance on each one and posts each change to its toy. Undo replays the stored
 * tolerances.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands
{
    public class SetCloudExtractionToleranceCommand : CommandBase
    {
        #region Fields

        private readonly double _newValue;
        /// <summary>
        /// Keyed by construction and captured before Do, so Undo returns each construction to its
        /// value at creation time. A construction listed twice makes the constructor fail in
        /// ToDictionary.
        /// </summary>
        private Dictionary<GeometryConstruction, double> _previousValues;
        #endregion

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        #region Properties    

        public IEnumerable<GeometryConstruction> Constructions { get; }

        #endregion

        #region Constructor
        public SetCloudExtractionToleranceCommand(IFacade facade,
            IEnumerable<GeometryConstruction> constructions,
            double newValue) : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;

            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings.Tolerance);
        }

        #endregion

        #region Methods

        private void SetMode(GeometryConstruction construction, double value)
        {
            construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings.Tolerance = value;
            PostChangesToToy(construction);
        }

        #endregion

        #region CommandBase implementation

        /// <summary>
        /// Reads CanExecuteException again, so a construction locked after the command was built
        /// still stops Do.
        /// </summary>
        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // Constructions is enumerated again here, after the lock check has already enumerated
            // it.
            Constructions.ForEach(c => SetMode(c, _newValue));
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetMode(c.Key, c.Value));
        }

        public override string Description { get; set; }

        #endregion
    }
}
