/*
 * Scripting action that creates a coordinate-frame construction with FrameWizardBehavior and fills
 * its primary-axis, secondary-axis and origin buckets from tree paths. Values flow both ways:
 * OnSetThisFromCommand reads the buckets of an existing construction back into the three path
 * properties, and HarvestResults parses those paths and copies the referenced items into the new
 * construction's buckets before exposing the resulting frame as Actual. Unlike the other feature
 * actions here, the parameterized constructor defaults useProjectionPlane to false.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace BrasaVel.Actions.Features
{
	[Category("Analysis")]
    [ExposeToScripting(Description = "Adds a coordinate frame.")]
    public class IN_AddCoordinateFrame : IN_AddFeature
	{
		public IN_AddCoordinateFrame() 
		{
			_behavior = new FrameWizardBehavior();
		}

		public IN_AddCoordinateFrame(string parent = null, List<string> inputs = null,
			string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = false,
			List<string> primaryAxis = null, List<string> secondaryAxis = null, string origin = null)
			: base(new FrameWizardBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
		{
			this.PrimaryAxis = primaryAxis;
			this.SecondaryAxis = secondaryAxis;
			this.Origin = origin;
		}

		[CanBeNull]
		[BucketInput("A List of inputs for the primary axis.", PrescribedChild.PrimaryBucket, null, 5, defaultStateLiterals: "None", ExcludeFromValidation = true)]
		public List<string> PrimaryAxis { get; set; }

		[CanBeNull]
		[BucketInput("A List of inputs for the secondary axis.", PrescribedChild.SecondaryBucket, null, 6, defaultStateLiterals: "None", ExcludeFromValidation = true)]
		public List<string> SecondaryAxis { get; set; }

		[CanBeNull]
		[BucketSingleInput("Input for the origin.", PrescribedChild.OriginBucket, null, 7, defaultStateLiterals: "None", ExcludeFromValidation = true)]
		public string Origin { get; set; }

		/// <summary>
		/// Rebuilds the action's inputs from an existing frame construction; a null construction
		/// leaves every property unchanged. Input is cleared, so the frame's inputs are described
		/// only by the three bucket properties, each filled with the tree paths of that bucket's
		/// children.
		/// </summary>
		protected override void OnSetThisFromCommand(CreateConstructionCommand cmd)
		{
			Construction frameClass = cmd.NewToy;
			if (frameClass is null)
			{
				return;
			}

			this.Input = null;

			this.PrimaryAxis = frameClass.GetPrimaryBucket().Children.Select(c => c.Data.GetPath()).ToList();

			this.SecondaryAxis = frameClass.GetSecondaryBucket().Children.Select(c => c.Data.GetPath()).ToList();

			// Only the first child of the origin bucket is kept; an empty bucket gives a null
			// Origin.
			this.Origin = frameClass.GetOriginBucket().Children.FirstOrDefault()?.Data.GetPath();
		}

		protected override void HarvestResults()
		{
			base.HarvestResults();

			if (_command?.NewToy is null) { return; }

			// Each path property is resolved to cubbies; a null or empty axis list and a null
			// origin lead to no copy below.
			InputValidator.Parse(() => this.PrimaryAxis, out List<Cubby> primaryAxisCubbies);
			InputValidator.Parse(() => this.SecondaryAxis, out List<Cubby> secondaryAxisCubbies);
			InputValidator.Parse(() => this.Origin, out Cubby originCubby);

			if (primaryAxisCubbies != null && primaryAxisCubbies.Any()) {
				// Each copy runs synchronously through RunSync, so the buckets are filled in the
				// order primary, secondary, origin before Actual is built.
				this.RunSync(new CopyCommand(this._command.Facade, primaryAxisCubbies, _command.NewToy.GetPrimaryBucket(), false));
			}

			if (secondaryAxisCubbies != null && secondaryAxisCubbies.Any()) {
				this.RunSync(new CopyCommand(this._command.Facade, secondaryAxisCubbies, _command.NewToy.GetSecondaryBucket(), false));
			}

			if (originCubby != null) {
				// YieldList wraps the single origin cubby as a list, the shape CopyCommand takes.
				this.RunSync(new CopyCommand(this._command.Facade, originCubby.YieldList(), _command.NewToy.GetOriginBucket(), false));
			}

			// The frame's actual toy is wrapped in a frame view model for the scripting output.
			var frameToy = _command.NewToy?.GetActual();
			this.Actual = new IN_Frame(
					this._command.Facade.ViewModelManager.ViewModelForToy(frameToy)
					as UI.BusinessLogic.ViewModels.Toys.PhysicalToys.FrameToyViewModel);
		}

		/// <summary>
		/// Gets the measurement result of the input.
		/// </summary>
		/// <value>The actual.</value>
		[Output("Measurement result of the input")]
		public IN_Frame Actual { get; private set; }

		/// <summary>
		/// Gets the Nominal (if provided)
		/// </summary>
		/// <value>The nominal.</value>
		[Output("The Nominal")]
		[Deprecated(DeprecationReason.Superseded, "04/17/2024")]
		public IN_Frame Nominal { get; private set; }
	}
}
