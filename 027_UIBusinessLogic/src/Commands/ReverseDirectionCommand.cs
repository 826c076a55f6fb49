/*
 * Flips the direction of directional toys and posts the change for each one. Reversal is its own
 * inverse, so Undo runs the same ReverseDirection again, lock check included, and no state beyond
 * the toy list is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    //used by a Reverse Direction for Line (and FreeformCurve), Circle (and Ellipse, Arc), Plane, and Sphere
    public class ReverseDirectionCommand : CommandBase
    {
        public override Exception CanExecuteException
        {
            get
            {
                if (!Toys.Any(t => t.Locked))
                {
                    return null;
                }
                else
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }
            }
        }

        public List<PhysicalToy> Toys { get; }

        public ReverseDirectionCommand(IFacade facade, IEnumerable<PhysicalToy> toys) : base(facade)
        {
            // A List argument is stored as is, not copied, so later changes to the caller's list
            // are seen by Undo.
            Toys = toys as List<PhysicalToy> ?? toys.ToList();
        }

        public ReverseDirectionCommand(IFacade facade, PhysicalToy toy) : base(facade)
        {
            Toys = toy.YieldList();
        }

        void ReverseDirection()
        {
            // Checked on Undo too, so a toy that became locked after Do also blocks the undo.
            if(CanExecuteException != null)
                throw CanExecuteException;

            foreach(PhysicalToy toy in Toys)
            {
                // The first toy that is not IDirection ends the loop with a warning and no
                // exception. Toys before it stay reversed and later ones are left untouched.
                if (toy is not IDirection directional)
                {
                    logger.Warn("'ReverseDirectionCommand' was called on a non-directional toy!");
                    return;
                }

                directional.ReverseDirection();
                // Each toy is posted right after its own reversal, inside the loop.
                PostChangesToToy(toy, true, true);
            }
        }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ReverseDirectionCommand");

        public override string Description
        {
            get
            {
                return Strings.Reverse_Direction;
            }
            set
            {
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            ReverseDirection();
        }

        public override void Undo()
        {
            ReverseDirection();
        }
    }
}
