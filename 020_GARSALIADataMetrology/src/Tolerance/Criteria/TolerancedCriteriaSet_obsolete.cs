/*
 * Deserialize-only type: the BlurSerializer constructor reads its criteria list once, and
 * Serialize refuses to write it back.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Tolerance.Criteria
{
	[Obsolete]
	[Blur("TolerancedCriteriaSet")]
	public class TolerancedCriteriaSet_obsolete:IBlurSerializable
	{
		public void Serialize(BlurSerializer s)
		{
			// Always throws, so instances of this type are never written out.
			throw new InvalidOperationException();
		}

		protected TolerancedCriteriaSet_obsolete(BlurSerializer s)
		{
			CriteriaList = s.ReadObjectList<ITolerancedCriteriaDouble>();
		}

		public List<ITolerancedCriteriaDouble> CriteriaList
		{
			get;
		}
	}
}
