/*
 * Resolves a plane path into a PlaneToy and a list of feature paths into Construction objects. It
 * then builds a SetProjectionPlaneCommand that applies the plane to those targets.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Set projection plane for feature(s)")]
    public class IN_SetProjectionPlane : ScriptingCommandWithFacade<SetProjectionPlaneCommand>
    {
        public IN_SetProjectionPlane()
        {
        }

        /// <summary>
        /// The plane path comes first, then the target paths. Neither is checked here; both are
        /// resolved when the command is built.
        /// </summary>
        public IN_SetProjectionPlane(string projPlane,List<string> planeTargets)
        {
            ProjectionPlane = projPlane;
            ProjectionPlaneTargets = planeTargets;
        }

        [ToyInput("Projection plane path", typeof(PlaneToy), MappedArgument = "NewProjectionPlane")]
        public string ProjectionPlane { get; set; }

        [ListInput("Targets for projection plane", typeof(string), typeof(Construction), null, 1, MappedArgument = "Toys")]
        public List<string> ProjectionPlaneTargets { get; set; }

        protected override SetProjectionPlaneCommand OnGetCommandFromThis()
        {
            // The plane is resolved before the targets, so a bad plane path is reported first.
            InputValidator.Parse(() => ProjectionPlane, out PlaneToy projPlaneToy);
            InputValidator.Parse(() => ProjectionPlaneTargets, out List<Construction> targets);
            return new SetProjectionPlaneCommand(CurrentFacade, projPlaneToy, targets);
        }
    }
}
