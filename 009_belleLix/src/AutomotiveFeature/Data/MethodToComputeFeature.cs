/*
 * DefaultMethod is minus one and no member has value zero, so a default-initialised value matches
 * no named member.
 */
namespace belleLix.AutomotiveFeature.Data
{
	public enum MethodToComputeFeature
	{
		DefaultMethod = -1,
		SectorMinimumMethod = 1,
		SectorAverageMethod = 2,
		SectorMedianMethod = 3,
		SignedDistanceMethod = 4,
	}
}
