/*
 * Datum alignment settings add no fields of their own. Serializing, reading and Set all pass
 * straight through to the base settings.
 */
using GARSALIA.CADAlignment;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("AlignmentDatumSettings", 0)]
	public class AlignmentDatumSettings : AlignmentSettingsBase
	{
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
		}

		protected AlignmentDatumSettings(BlurSerializer s) : base(s)
		{
			s.GetSavedSchema<AlignmentDatumSettings>(this);
		}

		public AlignmentDatumSettings()
		{
		}

		public AlignmentDatumSettings(AlignmentDatumSettings source)
		{
			Set(source);
		}

		public void Set(AlignmentDatumSettings source)
		{
			base.Set(source);
		}
	}
}
