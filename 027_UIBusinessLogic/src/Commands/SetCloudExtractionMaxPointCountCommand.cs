/*
 * Changes the cloud extraction maximum point count of several geometry constructions and can undo
 * it. Each construction's current count is captured in the constructor, before Do runs. Do checks
 * the lock rule, then gives every construction the new count through SetMode, which writes the
 * view model setting and posts the change to the toy. Undo feeds the captured counts back into
 * SetMode.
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
    public class SetCloudExtractionMaxPointCountCommand : CommandBase
    {
        #region Fields

        private readonly int _newValue;
        /// <summary>
        /// Maps each construction to its count at construction time. A duplicate construction in
        /// the input makes ToDictionary throw, so the command is never built.
        /// </summary>
        private Dictionary<GeometryConstruction, int> _previousValues;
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
        public SetCloudExtractionMaxPointCountCommand(IFacade facade,
            IEnumerable<GeometryConstruction> constructions,
            int newValue) : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;

            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings.MaxPointCount);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shared by Do and Undo, so every value written here is followed by a post to the toy.
        /// </summary>
        private void SetMode(GeometryConstruction construction, int value)
        {
            construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings.MaxPointCount = value;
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
