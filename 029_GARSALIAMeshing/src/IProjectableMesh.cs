/*
 * Declares a disposable mesh that projects point lists to PointAndNormal results.
 */
using GARSALIA.Core;
namespace GARSALIA.Meshing;

public interface IProjectableMesh : IDisposable
{
    bool PrepareMesh();
    PointAndNormal[] MeshProjectPoints(IList<NVector3> points, CancellationToken cancelToken);
}
