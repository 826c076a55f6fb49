/*
 * Three enums name optional outputs; M and N are zero and one in the section enum but two and
 * three in the surface enum.
 */
namespace belleLix.AutomotiveFeature.Data
{
	public enum OptionalPointOnSectionOutputName
	{
		M,
		N,
	}

	public enum OptionalPointOnSurfaceOutputName
	{
		PPP1,
		PPP2,
		M,
		N,
		O,
		P,
		OasTangent,
		PasTangent,
	}

	public enum OptionalEdgePointOutputName
	{
		EdgePointPlaneMPlaneN,
		EdgePointPlane2Plane3,
		EdgePointPlane5Plane6,
	}
}
