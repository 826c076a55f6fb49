/*
 * Scripting command that creates a sphere construction via IN_AddFeature and exposes its measured
 * result. All input parsing, command creation and NewFeature wrapping stay in the base. Here the
 * sphere behavior is fixed, and after the base harvest the construction's actual toy is turned
 * into an IN_Sphere.
 */
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using System.Collections.Generic;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using SphereToy = GARSALIA.Data.Metrology.SphereToy;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Adds a sphere feature.")]
    public class IN_AddSphereFeature : IN_AddFeature
    {
        /// <summary>
        /// Presets a sphere behavior so a command mapped from a recorded one always has a kind,
        /// even before the recorded behavior is copied in.
        /// </summary>
        public IN_AddSphereFeature()
        {
            _behavior = new GARSALIA.Data.Metrology.SphereBehavior();
        }

        /// <summary>
        /// Forwards the script arguments unchanged to the base with a new sphere behavior.
        /// </summary>
        public IN_AddSphereFeature([CanBeNull] string parent = null, [CanBeNull] List<string> inputs = null,
            string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
            : base(new GARSALIA.Data.Metrology.SphereBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
        {
        }

        [Output("Measurement result of the input")]
        public IN_Sphere Actual { get; private set; }

        [Output("The Nominal")]
        [Deprecated("04/17/2024", reason: DeprecationReason.CubbyStructureOverhaulReplacement)]
        public IN_Sphere Nominal { get; private set; }

        protected override void HarvestResults()
        {
            base.HarvestResults();

            // With no toy on the first new cubby, Actual stays unset.
            if (_command?.FirstNewCubbyCreated?.GetToy() == null) return;

            // The construction's GetActual supplies the toy holding the measured sphere.
            GARSALIA.Data.Metrology.MetrologyBuildingToy toy = ((GARSALIA.Data.Metrology.GeometryConstruction) NewFeature.Object.GetToy())
                .GetActual();
            // The as cast yields null when the view model is not a SphereToyViewModel.
            Actual = new IN_Sphere(_command.Facade.ViewModelManager.ViewModelForToy(toy) as SphereToyViewModel);
        }
    }
}
