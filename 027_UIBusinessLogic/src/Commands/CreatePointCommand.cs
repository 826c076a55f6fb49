/*
 * Adds a named point with a position and normal under a parent cubby as an undoable step. Do
 * reports failure through LastResult and changes nothing when the parent is missing or the point
 * is invalid.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreatePointCommand : CommandWithToyResult<PointToy>
    {
        public CreatePointCommand(IFacade facade, string name, Cubby parentCubby, NVector3 point, NVector3 normal) : base(facade)
        {
            Name = name;
            ParentCubby = parentCubby;
            Point = point;
            Normal = normal;
        }

        public string Name { get; }
        public Cubby ParentCubby { get; }
        public NVector3 Point { get; }
        public NVector3 Normal { get; }

        public override Exception? CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            // Returns before AddToUndo, so a rejected call leaves no undo entry and requests no
            // sweep.
            if (ParentCubby == null || !Point.IsValid())
            {
                LastResult = false;
                return;
            }

            var newCubby = AddPoint();

            AddToUndo(newCubby, cancelToken);
        }

        public override string Description
        {
            get => CommandStrings.Create_Point;
            set { }
        }
        
        private Cubby AddPoint()
        {
            // A blank or whitespace name is passed on as null rather than as the blank text.
            var result = Facade.Building.AddPoint(ParentCubby, !string.IsNullOrWhiteSpace(Name) ? Name : null, Point, Normal);
            RequestDirtSweep();

            return result;
        }
    }
}
