/*
 * Attaches cubbies that were created elsewhere as children of a measurement trigger's output node.
 * All of them are then registered for undo in one step with DeletionMode.DeleteAll. Description
 * has no fixed text and stays null unless the caller sets it.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Instruments;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.Thing
{
    public class CreateTriggerOutputNodeCommand : CommandWithCubbyResultsBase
    {
        private readonly MeasurementTriggerToy _trigToy;
        private readonly List<Cubby> _newCubs;

        public override Exception CanExecuteException => null;


        public CreateTriggerOutputNodeCommand(IFacade facade, MeasurementTriggerToy trigToy, List<Cubby> newCubbies) : base(facade)
        {
            _trigToy = trigToy;
            _newCubs = newCubbies;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var outputNode = _trigToy.GetOutputNode();

            //add the cubbies to output node
            foreach (var nc in _newCubs)
            {
                // Each cubby is attached through AddChildAugmentToyNameIfNeeded rather than a
                // plain add, and undo is registered only after every cubby is attached.
                outputNode.AddChildAugmentToyNameIfNeeded(nc);
            }

            //add these cubbies to undo
            AddToUndo(_newCubs, cancelToken, DeletionMode.DeleteAll);
        }

        public override string Description { get; set; }
    }
}
