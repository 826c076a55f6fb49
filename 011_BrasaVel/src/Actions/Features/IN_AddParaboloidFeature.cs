/*
 * Scripting action that creates a paraboloid construction through the shared feature-adding base
 * and then exposes the measured paraboloid as Actual. The parameterless constructor stores
 * ParaboloidBehavior in the _behavior field, while the parameterized one passes a new
 * ParaboloidBehavior to the base constructor, and HarvestResults reads the result after the base
 * has finished.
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
    [ExposeToScripting(Description = "Adds a paraboloid dimension.")]
    public class IN_AddParaboloidFeature : IN_AddFeature
	{
		public IN_AddParaboloidFeature()
		{
			_behavior = new ParaboloidBehavior();
		}

		public IN_AddParaboloidFeature(string parent = null, List<string> inputs = null,
			string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
			: base(new ParaboloidBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane) { }

		protected override void HarvestResults()
		{
			base.HarvestResults();

			// No result is read when the command or its new toy is null, so Actual stays unset.
			if (_command?.NewToy is null) return;

			// The new feature's toy is the paraboloid construction; its actual toy is wrapped in a
			// paraboloid view model for the scripting output.
			Construction paraboloid = (Construction)this.NewFeature.Object.GetToy();
			var paraboloidToy = paraboloid.GetActual();
			this.Actual = new IN_Paraboloid(
					this._command.Facade.ViewModelManager.ViewModelForToy(paraboloidToy)
					as UI.BusinessLogic.ViewModels.Toys.PhysicalToys.ParaboloidToyViewModel);
		}


		/// <summary>
		/// Gets the measurement result of the input.
		/// </summary>
		/// <value>The actual.</value>
		[Output("Measurement result of the input")]
		public IN_Paraboloid Actual { get; private set; }

		/// <summary>
		/// Gets the Nominal (if provided)
		/// </summary>
		/// <value>The nominal.</value>
		[Output("The Nominal")]
		[Deprecated(DeprecationReason.Superseded, "04/17/2024")]
		public IN_Paraboloid Nominal { get; private set; }
	}
}
