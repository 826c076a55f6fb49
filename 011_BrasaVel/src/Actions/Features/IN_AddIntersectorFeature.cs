/*
 * Scripting action that creates an intersector construction with IntersectorBehavior and exposes
 * its actual physical toy as a generic IN_Data result. OnSetThisFromCommand recovers the Input
 * paths from a command, and HarvestResults wraps the result once the base class has run.
 */
using System.Collections.Generic;
using System.Linq;
using BrasaVel.Actions.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using System.ComponentModel;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using BrasaVel.Data;

namespace BrasaVel.Actions.Features
{
	[Category("Features")]
    [ExposeToScripting(Description = "Adds an intersector feature.")]
	public class IN_AddIntersectorFeature : IN_AddFeature
	{
		public IN_AddIntersectorFeature()
		{
			_behavior = new IntersectorBehavior();
		}

		public IN_AddIntersectorFeature(string parent = null, List<string> inputs = null,
			string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true)
			: base(new IntersectorBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane) { }

		protected override void OnSetThisFromCommand(CreateConstructionCommand cmd)
		{
			Construction intersector = cmd.NewToy;
			if (intersector is null)
			{
				return;
			}

			// Command input cubbies take precedence; only when they are null or empty are the
			// construction's input bucket children used, and if that bucket is empty too, Input
			// keeps its current value.
			var inputCubbies = cmd.InputCubbies;
			if (inputCubbies is null || !inputCubbies.Any())
			{
				var bucket = intersector.GetInputBucket().Children;
				if (bucket.Any())
				{
					this.Input = bucket.Select(c => c.Data.GetPath()).ToList();
				}
			}
			else
			{
				this.Input = cmd.InputCubbies.Select(c => c.Data.GetPath()).ToList();
			}
		}

		protected override void HarvestResults()
		{
			base.HarvestResults();

			var intersector = _command?.NewToy;
			// A null command or new toy means nothing was created, so Actual stays unset.
			if (intersector is null) return;

			// The actual physical toy is wrapped through Extensions.Wrap with the command's
			// facade; Actual is typed IN_Data rather than a specific shape class.
			this.Actual = Extensions.Wrap(intersector.GetActualPhysicalToy(), _command.Facade);
		}


		/// <summary>
		/// Gets the measurement result of the input.
		/// </summary>
		/// <value>The actual.</value>
		[Output("Measurement result of the input")]
		public IN_Data Actual { get; private set; }

		/// <summary>
		/// Gets the Nominal (if provided)
		/// </summary>
		/// <value>The nominal.</value>
		[Output("The Nominal")]
		[Deprecated(DeprecationReason.Superseded, "04/17/2024")]
		public IN_Data Nominal { get; private set; }
	}
}
