/*
 * Scripting action that creates a cone construction through the shared feature-adding base and
 * then exposes the cone measured from its inputs as Actual. The parameterless constructor stores
 * ConeBehavior in the _behavior field, while the parameterized one passes a new ConeBehavior to
 * the base constructor, and HarvestResults reads the result after the base has finished.
 */
using System.Collections.Generic;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using System.ComponentModel;
using GARSALIA.Core.Annotations;

namespace BrasaVel.Actions.Features
{
	[Category("Features")]
    [ExposeToScripting(Description = "Adds a cone feature.")]
    public class IN_AddConeFeature : IN_AddFeature
	{
		public IN_AddConeFeature()
		{
			_behavior = new ConeBehavior();
		}

		public IN_AddConeFeature(string parent = null, List<string> inputs = null,
			string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
			: base(new ConeBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane) { }

		protected override void HarvestResults()
		{
			base.HarvestResults();

			// No result is read when the command or its new toy is null, so Actual stays unset.
			if (_command?.NewToy is null) return;

			// The new feature's toy is the cone construction; its actual toy is wrapped in a cone
			// view model for the scripting output.
			Construction Cone = (Construction)this.NewFeature.Object.GetToy();
			var coneToy = Cone.GetActual();
			this.Actual = new IN_Cone(
					this._command.Facade.ViewModelManager.ViewModelForToy(coneToy)
					as UI.BusinessLogic.ViewModels.Toys.PhysicalToys.ConeToyViewModel);
		}


		/// <summary>
		/// Gets the measurement result of the input.
		/// </summary>
		/// <value>The actual.</value>
		[Output("Measurement result of the input")]
		public IN_Cone Actual { get; private set; }

		/// <summary>
		/// Gets the Nominal (if provided)
		/// </summary>
		/// <value>The nominal.</value>
		[Output("The Nominal")]
		[Deprecated(DeprecationReason.Superseded, "04/17/2024")]
		public IN_Cone Nominal { get; private set; }
	}
}
