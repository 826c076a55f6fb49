/*
 * Scripting action that creates an ellipse construction through the shared feature-adding base and
 * then exposes the measured ellipse as Actual. The parameterless constructor stores
 * EllipseBehavior in the _behavior field, while the parameterized one passes a new EllipseBehavior
 * to the base constructor, and HarvestResults reads the result after the base has finished.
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
    [ExposeToScripting(Description = "Adds an ellipse feature.")]
    public class IN_AddEllipseFeature : IN_AddFeature
	{
		public IN_AddEllipseFeature()
		{
			_behavior = new EllipseBehavior();
		}

		public IN_AddEllipseFeature(string parent = null, List<string> inputs = null,
			string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
			: base(new EllipseBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane) { }

		protected override void HarvestResults()
		{
			base.HarvestResults();

			// No result is read when the command or its new toy is null, so Actual stays unset.
			if (_command?.NewToy is null) return;

			// The new feature's toy is the ellipse construction; its actual toy is wrapped in an
			// ellipse view model for the scripting output.
			Construction ellipse = (Construction)this.NewFeature.Object.GetToy();
			var ellipseToy = ellipse.GetActual();
			this.Actual = new IN_Ellipse(
					this._command.Facade.ViewModelManager.ViewModelForToy(ellipseToy)
					as UI.BusinessLogic.ViewModels.Toys.PhysicalToys.EllipseToyViewModel);
		}


		/// <summary>
		/// Gets the measurement result of the input.
		/// </summary>
		/// <value>The actual.</value>
		[Output("Measurement result of the input")]
		public IN_Ellipse Actual { get; private set; }

		/// <summary>
		/// Gets the Nominal (if provided)
		/// </summary>
		/// <value>The nominal.</value>
		[Output("The Nominal")]
		[Deprecated(DeprecationReason.Superseded, "04/17/2024")]
		public IN_Ellipse Nominal { get; private set; }
	}
}
