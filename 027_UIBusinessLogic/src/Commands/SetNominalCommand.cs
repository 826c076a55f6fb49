using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using CommandStrings = UI.Localization.CommandStrings;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command is used for updating nominals in bulk
    /// It can be used for setting a nominal
    /// Updating a nominal to another nominal
    /// Updating a nominal to blank
    /// </summary>
    public class SetNominalCommand : CommandWithCubbyResultsBase
    {
        /// <summary>
        /// A null new nominal clears the nominal, per the summary.
        /// </summary>
        private readonly PhysicalToy _newNominal;

        private readonly IEnumerable<Construction> _constructions;
        /// <summary>
        /// Declared but never filled here; undo relies on the cubby results recorded by AddToUndo.
        /// </summary>
        private readonly Dictionary<Toy, PhysicalToy> _prevNominal = new Dictionary<Toy, PhysicalToy>();

        public override Exception CanExecuteException
        {
            get
            {
                // One locked construction blocks the whole bulk change.
                if (!_constructions.Any(t => t.Locked))
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public SetNominalCommand(IFacade facade, IEnumerable<Construction> constructions, PhysicalToy newNominal) :
            base(facade)
        {
            _constructions = constructions;
            _newNominal = newNominal;
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // first check that the new nominal isn't the computed nominal
            foreach (var construction in _constructions)
            {
                if (construction.GetComputedNominal() == _newNominal)
                    throw new CommandFailureException(CommandStrings.CannotAssignAFeaturesComputedNominalAsItsOwnNominal);
            }

            foreach (var construction in _constructions)
            {
                var currentNominal = construction.GetNominalCubby();
                if (currentNominal != null)
                {
                     // The existing nominal cubby is deleted through a nested command, so undo
                     // brings it back.
                     DoNestedCommand(new DeleteCommand(Facade, currentNominal.Yield(), DeletionMode.Default), cancelToken);
                }
                var newCubby = SetNominal(construction, _newNominal);
                AddToUndo(newCubby, cancelToken);
                if(construction.Behavior is AutoFeatureBehavior)
                {
                    // Auto features get a default construction behavior built from the new
                    // nominal, baked through a nested command so undo reverts it.
                    var constructionBehavior = MetrologyBuilding.MakeDefaultConstructionBehaviorFromPhysicalToy(_newNominal);
                    BakeBehaviorCommand bakeBehaviorCommand = new BakeBehaviorCommand(Facade, construction, construction.Behavior, constructionBehavior);
                    DoNestedCommand(bakeBehaviorCommand, cancelToken);
                }
            }

            RequestDirtSweep();
        }

        private Cubby SetNominal(Construction constr, PhysicalToy nominal)
        {
            var retVal = constr.SetNominal(nominal);

            // Marking the construction dirty makes the compute engine re-evaluate it against the
            // new nominal.
            Building.ComputeEngine.MarkDirty(constr);

            return retVal;
        }

        /// <summary>
        /// Gets a friendly description of the current command.  This is shown in the executed commands log
        /// and as the title of the undo/redo buttons.
        /// </summary>
        public override sealed string Description
        {
            get { return Strings.Set_Nominal; }
            set { }
        }
    }
}
