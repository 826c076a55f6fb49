/*
 * Reads the toy's end coordinate when the command is built. Do sets the new end and Undo sets the
 * recorded one. Each time the geometry is rebuilt from the current begin coordinate and the chosen
 * end, and then the change is posted.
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
    /// <summary>
    /// Moves the second end of a cylinder or line and keeps its first end where it was.
    /// </summary>
    public class SetEndCoordinateCommand : CommandBase
    {
        private readonly NVector3 _previousValue;
        private readonly PhysicalToy _toy;
        private readonly NVector3 _newValue;

        public SetEndCoordinateCommand(IFacade facade, PhysicalToy toy, NVector3 newValue)
            : base(facade)
        {
            _toy = toy;
            _newValue = newValue;
            // Captured at construction, so Undo returns to the end seen then, not the one present
            // at Do time.
            _previousValue = toy.GetEndCoordinate();
        }

        public override Exception CanExecuteException =>
            _toy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public override string Description
        {
            get => CommandStrings.Set_End_Coordinate;
            set { }
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken()) => SetCoordinate(_newValue);

        public override void Undo() => SetCoordinate(_previousValue);

        private void SetCoordinate(NVector3 value)
        {
            // Undo also runs this check, so it throws if the toy became locked after Do.
            if (CanExecuteException != null)
                throw CanExecuteException;

            // The begin point is read fresh each time. For example, begin (0,0,0) with new end
            // (5,0,10) gives a segment from the origin to (5,0,10).
            var start = _toy.GetBeginCoordinate();
            switch (_toy.GetGeometry())
            {
                case Cylinder cylinder:
                    cylinder.SetEndPoints(start, value);
                    break;
                case Line line:
                    line.SetFromEndpoints(start, value);
                    break;
                default:
                    // Any other geometry, or no geometry at all, throws.
                    throw new InvalidOperationException("Only cylinders and lines have an end coordinate.");
            }
            PostChangesToToy(_toy);
        }
    }
}
