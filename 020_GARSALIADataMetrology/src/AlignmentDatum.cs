/*
 * Datum alignment takes its transform from one evaluated GD&T check instead of fitting geometry.
 * MakeInputContainers makes sure a Datum_Inputs container exists. PerformAlignment then finds the
 * check under the input bucket and requires a stored evaluation with transforms and an allowed
 * check type. It returns the evaluation's transform as a scaling transform, with no per-instrument
 * transforms. Any failure returns null transforms and an error string.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
	[Blur("AlignmentDatum", 0)]
	public class AlignmentDatum : AlignmentBehavior
	{
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
		}

		public override string DescriptiveName => Strings.Datum_Alignment;

		/// <summary>
		/// Used by forms to create a default operation
		/// </summary>
		public AlignmentDatum()
		{
			Settings = new AlignmentDatumSettings();
		}

		public AlignmentDatumSettings TypedSettings => (AlignmentDatumSettings)Settings;

		/// <param name="s">Serializer to read from</param>
		protected AlignmentDatum(BlurSerializer s) : base(s)
		{
		}

		public override void MakeInputContainers(Alignment align)
		{
			align.GetPrescribedChildsToyOrAdd(PrescribedChild.Datum_Inputs);
		}

		public override (NScalingTransform, Dictionary<Instrument, NTransform>, string) PerformAlignment(ComputeInformation computeInfo, Alignment align)
		{
			HashSet<GDTCheckToy> checkChildToys = align.GetInputBucket(false).GetChildToysOfTypeAndDrillContainers<GDTCheckToy>();

			// Both zero checks and several checks fail here, because the transform must come from
			// exactly one check.
			if(checkChildToys.Count != 1)
			{
				return (null, null, Strings.Invalid_inputs);
			}

			GDTCheckToy c = checkChildToys.First();
			if(c.LastEvalResults == null)
			{
				return (null, null, Strings.Invalid_inputs);
			}

			GDTEvalAttempt baseEval = c.LastEvalResults;

			EvalTransforms evalTransforms;
			if(!baseEval.HasEvalTransforms(out evalTransforms))
			{
				// A GDTEvalUnknown carries its own error messages, which are more specific than
				// the generic invalid-inputs text.
				GDTEvalUnknown badEval = baseEval as GDTEvalUnknown;
				if(badEval != null)
				{
					return (null, null, badEval.ErrorMessages);
				}

				return (null, null, Strings.Invalid_inputs);
			}

			// The type test runs after the transform test. A flatness check whose evaluation
			// failed therefore reports the evaluation error, not the form-and-orientation message.
			if(!ValidForDatumAlignment(c))
			{
				return (null, null, Strings.Form_and_Orientation_Checks_Not_Allowed);
			}

			return (evalTransforms.Transform.ToScalingTransform(), null, null);
		}

		public static bool ValidForDatumAlignment(GDTCheckToy check)
		{
			if(check is GDTCheckFlatnessToy                    // Form and Orientation check types are not valid for datum alignment
			|| check is GDTCheckStraightnessToy
			|| check is GDTCheckCircularityToy
			|| check is GDTCheckCylindricityToy
			|| check is GDTCheckDimensionToy
			|| check is GDTCheckOrientationToy)
			{
				return false;
			}

			// Every other check type is accepted, including any not named above.
			return true;
		}
	}
}
