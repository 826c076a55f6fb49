/*
 * Collects projection targets into a list owned by the caller. Each accepted selection is appended
 * to _holder, and a toy already represented there is refused. The step reports
 * RepeatAfterSelection as true and offers construction outputs plus mesh makers and meshes as
 * ambiguity options. A completion flag lets undo take back the last appended target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public class SelectIProjectionTargetStep : SelectionStep
    {
        /// <summary>
        /// Shared by reference with the caller and with every copy, so all of them append to and
        /// check against the same list.
        /// </summary>
        protected readonly List<IProjectionTarget> _holder;

        /// <summary>
        /// Used in the Undo() to remove the element added in the adding cascade.
        /// </summary>
        private bool _stepComplete;

        public SelectIProjectionTargetStep(IFacade facade, List<IProjectionTarget> holder, Func<string> promptText) : base(facade, promptText)
        {
            this._holder = holder;
            _stepComplete = false;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectIProjectionTargetStep(Facade, _holder, _promptText);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.Object;
            }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors { get { return AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions; } }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors { get { return AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions | AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions; } }

        protected override bool RepeatAfterSelection
        {
            get
            {
                return true;
            }
        }

        protected override bool IsSelectable(Toy toy)
        {
            // The list is cast to Toy so that AmbiguityResolver can compare it with the candidate.
            // A target whose counterpart or candidate is already listed is refused as well.
            return (toy is IProjectionTarget) &&
                !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInList(_holder.Cast<Toy>().ToList(), toy);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Every selected object is appended in order, so one multiple selection can add
            // several entries.
            _holder.AddRange(selectedObjects.Select(s => ((IToyViewModel)s).GetToy() as IProjectionTarget));

            _stepComplete = true;
            return null;
        }

        protected override void OnUndo()
        {
            // Undo removes only the last entry, even if OnSelected appended several, and only once
            // per completion. The Any() check avoids RemoveAt(-1) on an empty list.
            if (_stepComplete && _holder.Any())
            {
                _holder.RemoveAt(_holder.Count - 1);
                _stepComplete = false;
            }
        }
    }
}
