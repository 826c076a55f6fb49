/*
 * Declares a generator that builds an NMesh from points, optional scan directions and settings,
 * plus four generator modes.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing;
public interface IMeshGenerator
{
    NMesh? CreateGeneralMesh(List<NVector3> pointsIn, List<NVector3f>? scanDirections, IMeshGeneratorSettings settings, ref string reasonForFailure, CancellationToken cancelToken);
}
public enum MeshGeneratorMode
{
    Precise,
    Normal,
    Smooth,
    Minimal
}
