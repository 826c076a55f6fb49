/*
 * Scripting command that creates a line construction using IN_AddFeature's parsing, command
 * creation and wrapping. It only sets the line behavior and adds a typed Actual output. After the
 * base has harvested NewFeature, Actual is built from the view model of the construction's actual
 * toy.
 */
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using System.Collections.Generic;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using LineToy = GARSALIA.Data.Metrology.LineToy;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Adds a line feature.")]
    public class IN_AddLineFeature : IN_AddFeature
    {
        /// <summary>
        /// Presets a line behavior for the mapping from a recorded command, where the base may
        /// replace it with the recorded behavior.
        /// </summary>
        public IN_AddLineFeature()
        {
            _behavior = new GARSALIA.Data.Metrology.LineBehavior();
        }

        /// <summary>
        /// Forwards the script arguments to the base with a new line behavior.
        /// </summary>
        public IN_AddLineFeature([CanBeNull] string parent = null, [CanBeNull] List<string> inputs = null,
            string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
            : base(new GARSALIA.Data.Metrology.LineBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
        {
        }

        [Output("Measurement result of the input")]
        public IN_Line Actual { get; private set; }
        [Output("The Nominal")]
        [Deprecated("04/17/2024", reason: DeprecationReason.CubbyStructureOverhaulReplacement)]
        public IN_Line Nominal { get; private set; }

        protected override void HarvestResults()
        {
            base.HarvestResults();

            // Stops with Actual unset if the command, its first new cubby or that cubby's toy is
            // missing.
            if (_command?.FirstNewCubbyCreated?.GetToy() == null) return;
            
            // GetActual on the construction gives the toy holding the measured line.
            GARSALIA.Data.Metrology.MetrologyBuildingToy toy = ((GARSALIA.Data.Metrology.GeometryConstruction)NewFeature.Object.GetToy()).GetActual();
            // The as cast yields null when the registered view model is not a LineToyViewModel.
            Actual = new IN_Line(_command.Facade.ViewModelManager.ViewModelForToy(toy) as LineToyViewModel);
        }
    }
}
