/*
 * Holds the prompt steps that choose a projection plane for a set of constructions, remove such a
 * plane, set a measurement manager's projection settings, and choose the reporting frame for
 * report items. Each selection step allows only object picks, waits synchronously for its command,
 * and then returns null so that no further steps follow. The plane steps refuse the plane already
 * in use. The settings and frame steps also act when the prompt is confirmed with nothing
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class SelectProjectionPlaneStep : SelectionStep
    {
        /// <summary>
        /// Re-evaluated on every access, so both the current plane and the constructions handed to
        /// the command reflect the list at that moment.
        /// </summary>
        private readonly Func<List<Construction>> _toysFunc;

        /// <summary>
        /// The current plane is derived through Define from each construction's single input plane.
        /// A construction with no input plane contributes null through the null-conditional.
        /// </summary>
        private Toy ProjectionPlane => _toysFunc().Define(t => t.GetSingleInputPlane()?.toy);


        public SelectProjectionPlaneStep(IFacade facade, Func<List<Construction>> toysFunc) : base(facade, () => PromptingStrings.Pick_a_Projection_Plane__Enter_for_None__)
        {
            _toysFunc = toysFunc;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectProjectionPlaneStep(Facade, _toysFunc);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructionActual;

        protected override bool IsSelectable(Toy toy)
        {
            if (!(toy is PlaneToy planeToy))
            {
                return false;
            }

            if (planeToy == ProjectionPlane)
            {
                return false;
            }

            return true;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var planeToy = (PlaneToy) ((IToyViewModel) selectedObjects[0]).GetToy();
            // Only constructions whose input plane differs from the picked one are passed, so
            // constructions already using that plane are left out of the command.
            var command = new SetProjectionPlaneCommand(Facade, planeToy, _toysFunc().Where(t => t.GetSingleInputPlane()?.toy != planeToy));
            command.Run().Wait();
            return null;
        }
    }

    /// <summary>
    /// Runs a plane-removal command as soon as the step begins, but only when the supplied
    /// predicate returns true. Both functions are invoked at that moment, not when the step is
    /// built.
    /// </summary>
    public class RemoveProjectionPlaneStep : PromptStepBase
    {
        private readonly Func<bool> _clearProjectionPlane;
        private readonly Func<ICommandBase> _removePlaneCommand;

        public RemoveProjectionPlaneStep(IFacade facade, Func<bool> clearProjectionPlane, Func<ICommandBase> removePlaneCommand) : base(facade)
        {
            _clearProjectionPlane = clearProjectionPlane;
            _removePlaneCommand = removePlaneCommand;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new RemoveProjectionPlaneStep(Facade, _clearProjectionPlane, _removePlaneCommand);
        }

        protected override void OnBegin()
        {
            if (_clearProjectionPlane())
            {
                _removePlaneCommand().Run().Wait();
            }
        }
    }

    /// <summary>
    /// Picks the projection plane held in the measurement manager's projection settings, not a
    /// plane attached to constructions.
    /// </summary>
    public class SelectProjectionPlaneSettingsStep : SelectionStep
    {
        private readonly IMeasurementManager _manager;

        /// <summary>
        /// Read from the manager on each access, so it reflects settings that the commands below
        /// have changed.
        /// </summary>
        private Toy ProjectionPlane => _manager.ProjectionSettings.ProjectionPlane;


        public SelectProjectionPlaneSettingsStep(IFacade facade, IMeasurementManager manager) : base(facade, () => PromptingStrings.Pick_a_Projection_Plane__Enter_for_None__)
        {
            _manager = manager;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectProjectionPlaneSettingsStep(Facade, _manager);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructionActual;

        protected override bool IsSelectable(Toy toy)
        {
            if (!(toy is PlaneToy planeToy))
            {
                return false;
            }

            if (planeToy == ProjectionPlane)
            {
                return false;
            }

            return true;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Confirming with nothing picked switches the mode to AverageOfBuilding and passes the
            // current plane along unchanged.
            var command = new SetProjectionModeSettingsCommand(Facade, ProjectionMode.AverageOfBuilding, _manager.ProjectionSettings.ProjectionPlane, _manager.ProjectionSettings);
            command.Run().Wait();
            return null;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var planeToy = (PlaneToy) ((IToyViewModel) selectedObjects[0]).GetToy();
            // A picked plane sets ProjectionPlane mode with that plane. The cast depends on
            // IsSelectable admitting only plane toys.
            var command = new SetProjectionModeSettingsCommand(Facade, ProjectionMode.ProjectionPlane,planeToy, _manager.ProjectionSettings);
            command.Run().Wait();
            return null;
        }
    }

    /// <summary>
    /// Assigns a single frame of reference to all the given report items at once through
    /// SetReportItemFrameCommand.
    /// </summary>
    public class SelectReportingFrameStep : SelectionStep
    {
        private readonly List<ReportItemToy> _parentReportItems;

        public SelectReportingFrameStep(IFacade facade, List<ReportItemToy> parentReportItems) : base(facade, () => PromptingStrings.SelectReportingFramePrompt)
        {
            _parentReportItems = parentReportItems;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectReportingFrameStep(Facade, _parentReportItems);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;

        protected override bool IsSelectable(Toy toy)
        {
            if (!(toy is FrameToy frameToy))
            {
                return false;
            }

            // A frame is offered when at least one report item uses a different frame, so it stays
            // pickable until every item already uses it. With an empty list, no frame is
            // selectable.
            if (_parentReportItems.Any(r => r.GetFrameOfReference() != frameToy))
            {
                return true;
            }

            return false;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            // Confirming with no selection passes a null frame for all the report items.
            var command = new SetReportItemFrameCommand(Facade, _parentReportItems, null);
            command.Run().Wait();
            return null;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var frameToy = (FrameToy) ((IToyViewModel)selectedObjects[0]).GetToy();
            var command = new SetReportItemFrameCommand(Facade, _parentReportItems, frameToy);
            command.Run().Wait();
            return null;
        }
    }
}
