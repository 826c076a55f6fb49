/*
 * Sets the desired slot extraction method in the cloud extraction settings of a group of geometry
 * constructions, with undo. Each construction's earlier method is read in the constructor, so Undo
 * restores the values present when the command was built, not when Do ran. Do and Undo both go
 * through SetMode, which writes the setting and then posts the change to the construction's toy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using static GARSALIA.Fitting.Geometry.SlotExtraction;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    public class SetSlotCloudExtractionAlgorithmCommand : CommandBase
    {
        private readonly SlotExtractionMethod _newValue;
        /// <summary>
        /// Maps each construction to the method it had when the command was created; filled once
        /// and read only by Undo.
        /// </summary>
        private Dictionary<GeometryConstruction, SlotExtractionMethod> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                // If any single construction is locked, the whole batch is refused before any
                // construction is changed.
                return Constructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public SetSlotCloudExtractionAlgorithmCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions,
            SlotExtractionMethod newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // The cast goes through object, so the compiler accepts it whatever type
            // CloudExtractionSettings is declared as; settings of any other runtime type throw
            // InvalidCastException here.
            _previousValues = Constructions.ToDictionary(c => c,
                c => ((SlotCloudExtractionSettings)(object)c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings).DesiredExtractionMethod);
        }

        private void SetMode(GeometryConstruction construction, SlotExtractionMethod mode)
        {
            ((SlotCloudExtractionSettings)(object)construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings).DesiredExtractionMethod = mode;
            PostChangesToToy(construction);
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            Constructions.ForEach(c => SetMode(c, _newValue));
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetMode(c.Key, c.Value));
        }

        public override string Description { get; set; }
    }
}
