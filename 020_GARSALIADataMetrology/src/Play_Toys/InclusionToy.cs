/*
 * Adds an IsInclusion flag, true by default, to a MetrologyBuildingToy; Serialize writes it after
 * the base state and the loading constructor reads it back in that same order.
 */
using System;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("IsInclusion")]
	[Obsolete]
	public class InclusionToy : MetrologyBuildingToy
	{
		public bool IsInclusion { get; set; } = true;

		public InclusionToy() { }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);

			s.Write(IsInclusion);
		}

		protected InclusionToy(BlurSerializer s)
			: base(s)
		{
			IsInclusion = s.ReadBool();
		}
	}
}
