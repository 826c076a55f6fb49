/*
 * Asks each construction in the given list to create its cardinal point features, and records the
 * cubbies each call returns for undo. A dirt sweep is requested once, after the whole list is
 * done. The command refuses to run when any construction in the list is locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.Interfaces.Data;
using System.Windows;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Localization;

namespace UI.BusinessLogic.Commands.DisplayPropertyCommands
{
    public class CreateCardinalPointFeaturesCommand : CommandWithCubbyResultsBase
    {
        public override Exception CanExecuteException
        {
            get
            {
                // One locked construction blocks the whole batch. An empty list gives null, so the
                // command runs and does nothing.
                return GeometryConstructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
            }
        }

        public List<GeometryConstruction> GeometryConstructions { get; }

        public CreateCardinalPointFeaturesCommand(IFacade facade, List<GeometryConstruction> geometryConstructions)
               : base(facade)
        {
            GeometryConstructions = geometryConstructions;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }
            List<Cubby> cubbies;
            foreach (var con in GeometryConstructions)
            {
                // Each construction's cubbies go to undo before the next construction is
                // processed, so the undo record follows list order.
                con.CreateCardinalPointFeatures(out cubbies);
                AddToUndo(cubbies, cancelToken);
            }
            
            RequestDirtSweep();
        }
     

        public override string Description
        {

            get
            {
                return Strings.Create_Cardinal_Points;
            }
            // Assignments are ignored and the text always comes from the localized strings.
            set { }
        }
    }
}
