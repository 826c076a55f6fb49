/*
 * Holds only the display name of the feature scan action.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
	public class FeatureScanActionBuilder
	{
		public static readonly string ActionName = "Feature Scan";
	}
}
