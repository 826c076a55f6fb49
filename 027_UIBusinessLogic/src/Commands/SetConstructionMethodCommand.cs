/*
 * Switches the desired construction method of a list of constructions, skipping those that already
 * use it. Do trims the list, and if nothing is left it becomes non-undoable and returns. Otherwise
 * it checks locks, sweeps, records each construction's method from its actual behavior and applies
 * the new method. Undo and Redo walk the recorded map and write back the old or the new method.
 * Each pass ends by sweeping, refreshing selection graphics and requesting a dirt sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
    public class SetConstructionMethodCommand : CommandBase
    {
        public override Exception CanExecuteException {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public ConstructionMethod NewMethod { get; set; }

        public List<Construction> Constructions { get; }

        #region Constructor

        /// <summary>
        /// Filled only by Do after trimming, so it holds just the constructions that actually
        /// change.
        /// </summary>
        private Dictionary<Construction, ConstructionMethod> _previousConstructionMethods;

        public SetConstructionMethodCommand(IFacade facade, IEnumerable<Construction> constructions, ConstructionMethod newMethod) : base(facade)
        {
            NewMethod = newMethod;
            Constructions = constructions.ToList();
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// Shared by Do, Undo and Redo: sets the desired method on Behavior and posts the change to
        /// the toy.
        /// </summary>
        private void SetMethod(Construction construction,  ConstructionMethod method)
        {
            construction.Behavior.DesiredConstructionMethod = method;
            PostChangesToToy(construction);
        }

        #endregion
        /// <summary>
        /// Cleared by Do when every construction already had the new method, which makes Undoable
        /// false.
        /// </summary>
        private bool _undoable = true;
        #region Command Implementation
        protected override bool Undoable => _undoable;

        public override bool IsCancelable => true;

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            //In the do, delet everything that already conforms
            for (var i = Constructions.Count - 1; i >= 0; i--)
            {
                if (Constructions[i].Behavior.DesiredConstructionMethod == NewMethod)
                {
                    Constructions.RemoveAt(i);
                }
            }

            //if after removing the other kinds there is still nothing left, then turn off the undo option

            if (!Constructions.Any())
            {
                _undoable = false;
                return;
            }

            // The lock check runs after trimming, so a locked construction that already has the
            // new method does not block the command.
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // cancelToken is passed to both sweeps in Do; Undo and Redo sweep without one.
            Facade.DemandSweep(cancelToken);

            //remember the old construction method 
            _previousConstructionMethods = Constructions.ToDictionary(c => c, c =>   c.GetActualBehavior().DesiredConstructionMethod);
            

            foreach (var construction in Constructions)
            { 
                //ok change the actual value
                SetMethod(construction, NewMethod);
            }
            Facade.DemandSweep(cancelToken);
            Facade.SelectionManager.UpdateGraphicsForNewSelection();
            RequestDirtSweep();
        }

        public override void Undo()
        {
            foreach (var kvp in _previousConstructionMethods)
            {
                var cons = kvp.Key;
                //change the actual back.
                var consType = kvp.Value;
                SetMethod(cons, consType);
            }
            Facade.DemandSweep();
            Facade.SelectionManager.UpdateGraphicsForNewSelection();
            RequestDirtSweep();

        }

        public override void Redo()
        {
            foreach (var kvp in _previousConstructionMethods)
            {
                var cons = kvp.Key;
                
                SetMethod(cons, NewMethod);
            }
            Facade.DemandSweep();
            Facade.SelectionManager.UpdateGraphicsForNewSelection();
            RequestDirtSweep();

        }

        public override string Description { get; set; }

        #endregion


    }
}
