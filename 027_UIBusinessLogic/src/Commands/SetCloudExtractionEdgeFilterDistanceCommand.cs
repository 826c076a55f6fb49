/*
 * Sets the cloud extraction edge filter distance on a group of geometry constructions, with undo.
 * The constructor reads each construction's current distance from its behavior settings view model
 * and stores it by construction. Do refuses when any construction is locked, then writes the new
 * value to every construction and posts the change to its toy. Undo writes the stored values back
 * through the same helper.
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
    public class SetCloudExtractionEdgeFilterDistanceCommand : CommandBase
    {
        #region Fields

        private readonly double _newValue;
        /// <summary>
        /// Filled once in the constructor, so Undo restores the values seen when the command was
        /// built, not when Do ran. ToDictionary throws if the same construction appears twice in
        /// the input.
        /// </summary>
        private Dictionary<GeometryConstruction, double> _previousValues;
        #endregion

        public override Exception CanExecuteException
        {
            get
            {
                // Null means allowed. A single locked construction blocks the whole command, and a
                // new exception is created on each read.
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
        public SetCloudExtractionEdgeFilterDistanceCommand(IFacade facade,
            IEnumerable<GeometryConstruction> constructions,
            double newValue) : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;

            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings.EdgeFilterDistance);
        }

        #endregion

        #region Methods

        private void SetMode(GeometryConstruction construction, double value)
        {
            construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings.EdgeFilterDistance = value;
            PostChangesToToy(construction);
        }

        #endregion

        #region CommandBase implementation

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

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
