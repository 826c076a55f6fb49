/*
 * Scripting command that creates a plane construction through IN_AddFeature and exposes the
 * plane's measured result as Actual. The base does the parsing, command creation and wrapping.
 * This class sets the plane behavior and, once NewFeature is harvested, wraps the view model of
 * the construction's actual toy.
 */
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Adds a plane feature.")]
    public class IN_AddPlaneFeature : IN_AddFeature
    {
        /// <summary>
        /// Presets a plane behavior for mapping from a recorded command; the base may then copy in
        /// the recorded one.
        /// </summary>
        public IN_AddPlaneFeature()
        {
            _behavior = new GARSALIA.Data.Metrology.PlaneBehavior();
        }

        /// <summary>
        /// Forwards all script arguments to the base with a new plane behavior.
        /// </summary>
        public IN_AddPlaneFeature([CanBeNull] string parent = null, [CanBeNull] List<string> inputs = null,
            string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
            : base(new GARSALIA.Data.Metrology.PlaneBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
        {
        }

        [Output("Measurement result of the input")]
        public IN_Plane Actual { get; private set; }
        [Output("The Nominal")]
        [Deprecated("04/15/2024", reason: DeprecationReason.CubbyStructureOverhaulReplacement)]
        public IN_Plane Nominal { get; private set; }

        protected override void HarvestResults()
        {
            base.HarvestResults();

            // Leaves Actual unset when no toy exists on the first new cubby.
            if (_command?.FirstNewCubbyCreated?.GetToy() == null) return;

            // The feature's toy is cast to GeometryConstruction, whose GetActual returns the
            // measured plane toy.
            MetrologyBuildingToy toy = ((GeometryConstruction)NewFeature.Object.GetToy()).GetActual();
            // Actual gets a null view model if the registered one is not a PlaneToyViewModel.
            Actual = new IN_Plane(_command.Facade.ViewModelManager.ViewModelForToy(toy) as PlaneToyViewModel);
        }
    }
}
