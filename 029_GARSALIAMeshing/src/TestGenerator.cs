/*
 * Implements the mesh generator with results that always mean no mesh. GetOutputMesh returns false
 * without touching mesh. Both CreateGeneralMesh overloads return null, ignore their inputs and the
 * cancellation token, and leave reasonForFailure as it was.
 */
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    class TestGenerator
        : IMeshGenerator
    {
        public TestGenerator() { }

        public bool GetOutputMesh(NValueMesh mesh, CancellationToken cancelToken)
             => (false);

        /// <summary>
        /// Returns null for any inputs, including null lists, since no parameter is read.
        /// </summary>
        public NMesh CreateGeneralMesh(List<NVector3> PointsIn,
                                       List<NVector3f> ScanDirections,
                                       double maxTriangleSize,
                                       double smallestHoleDia,
                                       bool finalize,
                                       ref string reasonForFailure,
                                       CancellationToken cancelToken)
            => (null);
        public NMesh CreateGeneralMesh(List<NVector3> pointsIn,
                                       List<NVector3f> scanDirections,
                                       IMeshGeneratorSettings settings,
                                       ref string reasonForFailure,
                                       CancellationToken cancelToken)
            => (null);
    }
}
