/*
 * Handles picks of point-like objects or CAD components by aiming the instrument supplied by the
 * delegate at the picked point and then asking its live instrument to take a measurement. Aiming
 * is delegated to PointInstrumentAtStep.Point, and hover feedback comes from the CAD marker helper
 * on AddRPSAlignmentInputsStep. RepeatAfterSelection is true, so the step keeps prompting after
 * each pick and several points can be aimed at and measured in turn.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class PointInstrumentAndMeasureStep : SelectionStep
    {
        /// <summary>
        /// Evaluated at selection time, so the instrument used is whichever one the delegate
        /// returns when a pick happens, not when the step was built.
        /// </summary>
        private readonly Func<Instrument> _inst;

        public PointInstrumentAndMeasureStep(IFacade facade, Func<Instrument> inst)
            : base(facade,
                () => PromptingStrings.PointInstrumentAndMeasurePromptText)
        {
            _inst = inst;
        }

        protected override IPromptStep OnMakeCopy()
        {
            // The copy shares the same delegate, so it resolves the instrument the same way.
            return new PointInstrumentAndMeasureStep(Facade, _inst);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return
                    SelectionManager.SelectionModes.Object
                    | SelectionManager.SelectionModes.CADComponent;
            }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
            }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
            }
        }

        protected override bool IsSelectable(Toy toy)
        {
            var pt = toy as PhysicalToy;
            // Only valid physical toys that can be reduced to a point can be aimed at; any other
            // toy is refused.
            return pt != null && pt.Valid && pt is IPointReducible;
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // Every CAD component is accepted; the point comes from where the model was picked.
            return true;
        }

        protected override object OnMouseEnter(CadComponentSelection candidate)
        {
            // Shows a marker on the hovered CAD component through the shared helper.
            return AddRPSAlignmentInputsStep.GenerateCadMarkerIfNotPointReducible(Facade, candidate);
        }

        protected override object OnMouseLoiter(CadComponentSelection candidate)
        {
            return AddRPSAlignmentInputsStep.GenerateCadMarkerIfNotPointReducible(Facade, candidate);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
			// If no view model is found for the instrument, the cast yields null and the
			// null-conditional makes liveInstrument null, so Point returns without aiming.
			var instrument = _inst();
			var liveInstrument = ((IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(instrument))?.LiveInstrument;
			// Only the first selected object is used, and Point blocks until the pointing command
			// finishes, so the measurement below starts after the aim.
			PointInstrumentAtStep.Point(selectedObjects[0], instrument, Facade, liveInstrument);

			((LiveInstrumentViewModel)liveInstrument)?.LiveInstrument.TakeMeasurement();

			// No follow-up steps; the repeat flag keeps this same step active for the next pick.
			return null;
		}

		protected override bool RepeatAfterSelection
        {
            get
            {
                return true;
            }
        }
    }
}
