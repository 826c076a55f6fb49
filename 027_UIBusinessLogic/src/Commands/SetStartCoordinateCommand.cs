/*
 * Moves the start endpoint of a cylinder or line toy to a given coordinate and keeps its second
 * endpoint, with undo. The old start point is read in the constructor from GetBeginCoordinate. Do
 * and Undo both call SetCoordinate, with the new or the saved value. SetCoordinate checks the
 * lock, rewrites the geometry and posts the change.
 */
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;

namespace UI.BusinessLogic.Commands
{
    public class SetStartCoordinateCommand : CommandBase
    {
        private readonly NVector3 previousValue;
        private readonly PhysicalToy toy;
        private readonly NVector3 newValue;

        public override Exception CanExecuteException
        {
            get
            {
                return toy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
            }
        }

        public SetStartCoordinateCommand(IFacade facade,
            PhysicalToy toy, NVector3 newValue)
            : base(facade)
        {
            this.toy = toy;
            this.newValue = newValue;
            // Captured before any change, so Undo can put the toy back where it started.
            previousValue = toy.GetBeginCoordinate();
        }

        public override string Description
        {
            get { return CommandStrings.Set_Start_Coordinate; }
            set { }
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            SetCoordinate(newValue);
        }

        public override void Undo()
        {
            SetCoordinate(previousValue);
        }

        private void SetCoordinate(NVector3 value)
        {
            // Undo also passes through here, so a toy that was locked after Do cannot be reverted
            // and throws instead.
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Only endpoint2 is used afterwards; endpoint1 is read and then replaced by the new
            // value.
            NVector3 endpoint1 = default, endpoint2 = default;

            if (toy is CylinderToy)
            {
                Cylinder cylinder = (Cylinder)toy.GetGeometry();
                // The cylinder takes its endpoints by ref, which is why both were initialised to
                // default above.
                cylinder.GetEndPoints(ref endpoint1, ref endpoint2);
                cylinder.SetEndPoints(value, endpoint2);
            }
            else if (toy is LineToy)
            {
                Line line = (Line)toy.GetGeometry();
                line.GetEndPoints(out endpoint1, out endpoint2);
                line.SetFromEndpoints(value, endpoint2);
            }
            else
            {
                // Toys other than cylinders and lines are rejected before anything is posted.
                throw new NotImplementedException();
            }
            PostChangesToToy(toy);
        }
    }
}
