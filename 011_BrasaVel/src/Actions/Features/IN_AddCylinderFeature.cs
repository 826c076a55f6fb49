/*
 * Scripting command that creates a cylinder construction through the shared feature-creation path
 * of IN_AddFeature and then exposes its measured result. Input parsing, command creation and
 * wrapping of NewFeature stay in the base. This class supplies the cylinder behavior and, after
 * the base harvest, turns the construction's actual toy into an IN_Cylinder.
 */
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using System.Collections.Generic;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using CylinderToy = GARSALIA.Data.Metrology.CylinderToy;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Adds a cylinder feature.")]
    public class IN_AddCylinderFeature : IN_AddFeature
    {
        /// <summary>
        /// Parameterless form used when a recorded command is mapped to script. It presets a
        /// cylinder behavior, which the base may later replace with the recorded one.
        /// </summary>
        public IN_AddCylinderFeature()
        {
            _behavior = new GARSALIA.Data.Metrology.CylinderBehavior();
        }

        /// <summary>
        /// Passes all script arguments through to the base with a new cylinder behavior.
        /// </summary>
        public IN_AddCylinderFeature([CanBeNull] string parent = null, [CanBeNull] List<string> inputs = null,
            string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
            : base(new GARSALIA.Data.Metrology.CylinderBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
        {
        }

        [Output("Measurement result of the input")]
        public IN_Cylinder Actual { get; private set; }
        [Output("The Nominal")]
        [Deprecated("04/16/2024", reason: DeprecationReason.CubbyStructureOverhaulReplacement)]
        public IN_Cylinder Nominal { get; private set; }

        protected override void HarvestResults()
        {
            base.HarvestResults();

            // Without a toy on the first new cubby, Actual is left unset and no view model lookup
            // happens.
            if (_command?.FirstNewCubbyCreated?.GetToy() == null) return;

            // The feature toy is cast to GeometryConstruction so GetActual can return the toy that
            // carries the measurement.
            GARSALIA.Data.Metrology.MetrologyBuildingToy toy = ((GARSALIA.Data.Metrology.GeometryConstruction) NewFeature.Object.GetToy())
                .GetActual();
            // Actual wraps the view model registered for that toy; the as cast gives null for any
            // other view model type.
            Actual = new IN_Cylinder(_command.Facade.ViewModelManager.ViewModelForToy(toy) as CylinderToyViewModel);
        }
    }
}
