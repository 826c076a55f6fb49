/*
 * Implements ICADAlignment with four methods that each ignore all their arguments, including the
 * cancellation token, and return a newly constructed CADAlignmentResults, so callers get a default
 * result without any alignment work being done. CADAlignmentFactoryTestDouble hands out one shared
 * instance of this class through GetInstance.
 */
using System.Collections.Generic;
using System.Threading;

namespace GARSALIA.CADAlignment;

internal class CADAlignmentTestDouble : ICADAlignment {
	public CADAlignmentResults DoCloudToMeshAlignment(CancellationToken cancelToken, GARSALIA.Core.NMesh referenceMesh, List<GARSALIA.Core.NVector3> points, List<GARSALIA.Core.NVector3f> directions, double offSurfaceFilterForPreciseAlign, double surfaceOffset, int repeatCount, bool preciseResults, bool DoInterialAlignFirst = true)
	{
		// A fresh object is created on each call, so a caller that changes one result does not
		// affect the results returned by later calls.
		return new CADAlignmentResults();
	}

	public CADAlignmentResults DoMeshToMeshAlignment(CancellationToken cancelToken, GARSALIA.Core.NMesh measuredMesh, GARSALIA.Core.NMesh referenceMesh, double offSurfaceFilterForPreciseAlign, double surfaceOffset, int repeatCount, bool DoInterialAlignFirst = true)
	{
		return new CADAlignmentResults();
	}

	public CADAlignmentResults DoCloudToCloudAlignment(CancellationToken cancelToken, List<GARSALIA.Core.NVector3> refCloud, List<GARSALIA.Core.NVector3> moveCloud, double offSurfaceFilterForPreciseAlign, double probeRadius)
	{
		return new CADAlignmentResults();
	}

	public CADAlignmentResults DoMultiScanAlignment(CancellationToken cancelToken, List<GARSALIA.Core.NVector3>[] scans, double offSurfaceFilterForPreciseAlign)
	{
		return new CADAlignmentResults();
	}
}
