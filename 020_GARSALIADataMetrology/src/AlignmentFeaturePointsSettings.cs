/*
 * Settings for feature-point alignment: whether input weights default to each feature's degrees of
 * freedom, and an iteration tolerance (default 0.1).
 */
using GARSALIA.CADAlignment;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("AlignmentFeaturePointsSettings", 2)]
	public class AlignmentFeaturePointsSettings : AlignmentSettingsBase
	{
		/// <summary>
		/// When true, InitializeWeightToy weights each input by EvaluateDegreesOfFreedom. When
		/// false, every component gets weight 1.
		/// </summary>
		public bool DefaultInputWeightComponentsToDOF = true;
		public double IterationTolerance { get; set; } = 0.1;

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(DefaultInputWeightComponentsToDOF);
			s.Write(IterationTolerance);
		}

		protected AlignmentFeaturePointsSettings(BlurSerializer s) : base(s)
		{
			// Schema 0 data holds neither value, so both keep their defaults. Schema 1 adds the
			// weight flag and schema 2 adds the tolerance.
			if(s.GetSavedSchema<AlignmentFeaturePointsSettings>(this) >= 1)
			{
				DefaultInputWeightComponentsToDOF = s.ReadBool();
			}

			if(s.GetSavedSchema<AlignmentFeaturePointsSettings>(this) >= 2)
			{
				IterationTolerance = s.ReadDouble();
			}
		}

		public AlignmentFeaturePointsSettings()
		{
		}

		public AlignmentFeaturePointsSettings(AlignmentFeaturePointsSettings source)
		{
			Set(source);
		}

		public void Set(AlignmentFeaturePointsSettings source)
		{
			base.Set(source);
			DefaultInputWeightComponentsToDOF = source.DefaultInputWeightComponentsToDOF;
			IterationTolerance = source.IterationTolerance;
		}
	}
}
