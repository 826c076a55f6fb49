/*
 * Declares four alignment operations: cloud to mesh, mesh to mesh, cloud to cloud and multi-scan.
 * Each takes a CancellationToken and returns CADAlignmentResults, and CADAlignmentTestDouble
 * implements all of them.
 */
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;

namespace GARSALIA.CADAlignment;

public interface ICADAlignment {
	/// <summary>
	/// DoInterialAlignFirst defaults to true here, and a call made through this interface uses this
	/// default rather than any default declared on the implementing class.
	/// </summary>
	CADAlignmentResults DoCloudToMeshAlignment(CancellationToken cancelToken, NMesh referenceMesh, List<NVector3> cloud, List<NVector3f> directions, double OffSurfaceFilterForPreciseAlign, double surfaceOffset, int repeatCount, bool preciseResults, bool DoInterialAlignFirst = true);
	CADAlignmentResults DoMeshToMeshAlignment(CancellationToken cancelToken, NMesh measuredMesh, NMesh referenceMesh, double offSurfaceFilterForPreciseAlign, double surfaceOffset, int repeatCount, bool DoInterialAlignFirst = true);
	CADAlignmentResults DoCloudToCloudAlignment(CancellationToken cancelToken, List<NVector3> refCloud, List<NVector3> moveCloud, double offSurfaceFilterForPreciseAlign, double probeRadius);

	CADAlignmentResults DoMultiScanAlignment(CancellationToken cancelToken, List<NVector3>[] scans, double offSurfaceFilterForPreciseAlign);
}
