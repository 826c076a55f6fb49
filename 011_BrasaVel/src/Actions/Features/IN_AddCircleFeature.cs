/*
 * Scripting command that creates a circle construction and then exposes the circle's measured
 * result. The base class parses the inputs, runs the creation command and wraps the new
 * construction as NewFeature. This class only fixes the behavior to a circle. After the base
 * harvest, it looks up the view model of the construction's actual toy to fill Actual.
 */
using BrasaVel.Data;
using System.Collections.Generic;
using GARSALIA.Core.Annotations;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using CircleToy = GARSALIA.Data.Metrology.CircleToy;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Adds a circle feature.")]
    [ScriptingExample(
@"IN_AddCircleFeature()

IN_AddCircleFeature(""Features"", CustomName=""CustomCircle""")]
    public class IN_AddCircleFeature : IN_AddFeature
    {
        /// <summary>
        /// Used when a recorded command is mapped back to script. It still sets a circle behavior,
        /// so OnGetCommandFromThis always has a kind to create even before a recorded behavior is
        /// copied in.
        /// </summary>
        public IN_AddCircleFeature()
        {
            _behavior = new GARSALIA.Data.Metrology.CircleBehavior();
        }

        /// <summary>
        /// Script-facing constructor that forwards every argument unchanged to the base, together
        /// with a fresh circle behavior.
        /// </summary>
        public IN_AddCircleFeature([CanBeNull] string parent = null, [CanBeNull] List<string> inputs = null,
            string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
            : base(new GARSALIA.Data.Metrology.CircleBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
        {
        }

        /// <summary>
        /// Yields this instance itself, so reading the mapped set command on a circle command
        /// returns the circle command.
        /// </summary>
        public override UI.Interfaces.Commands.IScriptingCommand MappedSetCommand => this;

        [Output("Measurement result of the input")]
        public IN_Circle Actual { get; private set; }

        [Output("The Nominal")]
        [Deprecated("04/15/2024", reason: DeprecationReason.CubbyStructureOverhaulReplacement)]
        public IN_Circle Nominal { get; private set; }

        protected override void HarvestResults()
        {
            base.HarvestResults();

            // Leaves Actual unset when there is no command, no first new cubby, or that cubby has
            // no toy. The base harvest has already run at this point.
            if (_command?.FirstNewCubbyCreated?.GetToy() == null) return;

            // The new feature's toy is treated as a GeometryConstruction, and GetActual gives the
            // toy holding the measured result.
            GARSALIA.Data.Metrology.MetrologyBuildingToy toy = ((GARSALIA.Data.Metrology.GeometryConstruction) NewFeature.Object.GetToy())
                .GetActual();
            // The as cast yields null if the view model is not a CircleToyViewModel, and that null
            // is then passed to IN_Circle.
            Actual = new IN_Circle(_command.Facade.ViewModelManager.ViewModelForToy(toy) as CircleToyViewModel);
        }
    }
}
