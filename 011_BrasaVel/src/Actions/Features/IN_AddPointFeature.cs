/*
 * Scripting command that creates a point construction using the shared IN_AddFeature flow. The
 * base handles inputs, command creation and wrapping. This class sets the point behavior and,
 * after the base harvest, builds Actual from the view model of the construction's actual toy.
 */
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using System.Collections.Generic;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using PointToy = GARSALIA.Data.Metrology.PointToy;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Adds a point feature.")]
    public class IN_AddPointFeature : IN_AddFeature
    {
        /// <summary>
        /// Presets a point behavior for the mapping from a recorded command; the recorded behavior
        /// may replace it afterwards.
        /// </summary>
        public IN_AddPointFeature()
        {
            _behavior = new GARSALIA.Data.Metrology.PointBehavior();
        }

        /// <summary>
        /// Passes every script argument to the base along with a fresh point behavior.
        /// </summary>
        public IN_AddPointFeature([CanBeNull] string parent = null, [CanBeNull] List<string> inputs = null,
            string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
            : base(new GARSALIA.Data.Metrology.PointBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
        {
        }

        [Output("Measurement result of the input")]
        public IN_Point Actual { get; private set; }
        [Output("The Nominal")]
        [Deprecated("04/17/2024", reason: DeprecationReason.CubbyStructureOverhaulReplacement)]
        public IN_Point Nominal { get; private set; }

        protected override void HarvestResults()
        {
            base.HarvestResults();

            // Skips filling Actual when the command, its first new cubby or that cubby's toy is
            // missing.
            if (_command?.FirstNewCubbyCreated?.GetToy() == null) return;

            // GetActual on the GeometryConstruction gives the toy that carries the measured point.
            GARSALIA.Data.Metrology.MetrologyBuildingToy toy = ((GARSALIA.Data.Metrology.GeometryConstruction) NewFeature.Object.GetToy()).GetActual();
            // The as cast gives null for a view model of any other type, and IN_Point then
            // receives null.
            Actual = new IN_Point(_command.Facade.ViewModelManager.ViewModelForToy(toy) as PointToyViewModel);
        }
    }
}
