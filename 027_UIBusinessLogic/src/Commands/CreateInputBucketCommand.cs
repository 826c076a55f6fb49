/*
 * Adds the same prescribed child to every given parent toy as a single undo step. Do first fails
 * if any parent already has that child, so none is created in that case. It then creates one child
 * per parent and records the new cubbies together for undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class CreateInputBucketCommand : CommandWithCubbyResultsBase
    {
        private readonly List<Toy> _parents;
        private readonly PrescribedChild _prescribedChild;

        public CreateInputBucketCommand(IFacade facade, List<Toy> parent, PrescribedChild prescribedChild) : base(facade)
        {
            _parents = parent;
            _prescribedChild = prescribedChild;
        }

        /// <summary>
        /// Wraps the single parent in a one-item list so both constructors share the same Do path.
        /// </summary>
        public CreateInputBucketCommand(IFacade facade, Toy parent, PrescribedChild prescribedChild) : this(facade, parent.YieldList(), prescribedChild)
        {
        }

        public override Exception? CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            // Checks every parent before creating anything, so an existing child stops the command
            // before any new child is made.
            if (_parents.Any(p => p.GetPrescribedChild(_prescribedChild) != null))
                throw new InvalidOperationException();

            var newCubbies = new List<Cubby>();
            foreach (var parent in _parents)
            {
                var cubby = parent.MakePrescribedChild(_prescribedChild);
                // Each created cubby must hold a toy; an empty one aborts with
                // InvalidOperationException.
                if (cubby.GetToy() == null)
                    throw new InvalidOperationException();
                newCubbies.Add(cubby);
            }

            // All new cubbies go into one undo entry, so a single undo removes them from every
            // parent.
            AddToUndo(newCubbies, cancelToken);

            RequestDirtSweep();
        }

        public override string Description { get; set; }
    }
}
