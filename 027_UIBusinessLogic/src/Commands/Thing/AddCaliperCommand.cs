/*
 * Creates a caliper toy under the given parent, or under the building's data node, and registers
 * it for undo. It then hides the caliper's two pad critical points through a nested visibility
 * command and requests a dirt sweep.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using MetrologyBuilding_Toys = GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace UI.BusinessLogic.Commands.Thing
{
    public class AddCaliperCommand : CommandWithToyResult<MetrologyBuilding_Toys.CaliperFeatureToy>
    {
        private Cubby _parent;

        public AddCaliperCommand(IFacade facade, Cubby parent = null)
            : base(facade)
        {
            _parent = parent;
        }

        public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            // If there is no parent, or the parent's toy is null, the caliper goes under
            // Building.DataNode. Its name is the localized caliper string with "1" appended.
            Cubby caliperCubby = Building.AddCaliperToy((GARSALIA.Data.Framework.Thing)_parent?.GetToy() ?? Building.DataNode, string.Concat(CommandStrings.Caliper, "1"));
            var caliperToy = (MetrologyBuilding_Toys.CaliperFeatureToy)caliperCubby.GetToy();
            AddToUndo(caliperCubby, cancelToken, DeletionMode.Default);

            // This hides only the two pad critical points. The caliper toy itself keeps its
            // visibility.
            var hidePadPoints = new SetVisibilityCommand(
                Facade,
                new HashSet<Toy> { caliperToy.GetFirstPadCriticalPoint(), caliperToy.GetSecondPadCriticalPoint() },
                VisibilityState.Hidden);
            DoNestedCommand(hidePadPoints, cancelToken);
            RequestDirtSweep();
        }

        public override string Description
        {
            get => CommandStrings.Add_Caliper;
            // The setter ignores assignments, so the description is always the localized text.
            set { }
        }
    }
}
