/*
 * Turns a circle or slot feature into a perimeter under a scan instruction. Do samples boundary
 * points from the feature's geometry and wraps them in one additive perimeter. It adds that
 * perimeter as a new toy in the instruction's perimeter bucket, named after the feature, and
 * records the addition for undo. A locked instruction stops the command before any geometry is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddGeometryAsPerimeterToScanInstructionCommand : CommandWithCubbyResultsBase
    {
        private readonly ScanInstructionToy _scanPointsInstruction;
        private readonly PhysicalToy _physicalToy;

        public override Exception CanExecuteException
        {
            get
            {
                // Null means the command may run; a locked instruction yields the exception that
                // Do throws.
                if (!_scanPointsInstruction.Locked)
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public AddGeometryAsPerimeterToScanInstructionCommand(IFacade facade, ScanInstructionToy scanPointsInstruction, PhysicalToy physicalToy)
            : base(facade)
        {
            _scanPointsInstruction = scanPointsInstruction;
            _physicalToy = physicalToy;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            var points = GetPointsFromGeometry(_physicalToy);
            // Any other feature type gives null, and fewer than three points can't enclose an
            // area. Both cases return without adding anything, so nothing goes on the undo stack.
            if (points == null || points.Count < 3)
                return;

            var perim = new Perimeter(true);
            perim.SetPoints(points);

            var newPerim = new PerimeterToy();
            newPerim.AdditivePerimeters.Add(perim);
            newPerim.Valid = true;
            newPerim.Dirty = false;

            string perimName = _physicalToy.Name;
            var newCub = Building.AddToy(_scanPointsInstruction.GetPerimeterBucket(), perimName, newPerim);
            // The view model for the new perimeter starts hidden.
            Facade.ViewModelManager.OnToyWrapped(newCub.GetToy(), (newVm) => newVm.VisibilityState = VisibilityState.Hidden);
            AddToUndo(newCub, cancelToken, DeletionMode.Default);
            RequestDirtSweep();
        }

        private static IList<NVector3> GetPointsFromGeometry(PhysicalToy toy)
        {
            switch (toy)
            {
                case CircleToy circ:
                    return circ.CircleGeom.GetPointsAroundCircle(6);
                case SlotToy slot:
                    return slot.SlotGeom.GetBoundaryPoints(2);
                default:
                    return null;
            }
        }

        public override string Description
        {
            get => CommandStrings.Add_Perimeter;
            // The setter discards values, so the description always comes from the localized
            // string.
            set { }
        }
    }
}
