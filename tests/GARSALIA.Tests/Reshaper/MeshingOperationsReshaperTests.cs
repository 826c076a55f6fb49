/*
 * Calls the reshaper meshing adapter with inputs it must refuse, and checks that it answers with
 * null or an unsuccessful result.
 */
using GARSALIA.Core;
using GARSALIA.Meshing;
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Mesh operations through the factory the Bootstrapper installs: the adapter's argument checks,
/// and its answers when the kernel is not present.
/// </summary>
public class MeshingOperationsReshaperTests
{
    private static readonly IMeshingOperations Meshing = MeshingOperationsFactoryReshaper.Instance;

    [Fact]
    public void TooFewPointsAreRejectedBeforeMeshing()
    {
        // reason is passed by ref and must come back non-empty when the ten collinear points are
        // refused.
        string reason = null;
        var pts = Enumerable.Range(0, 10).Select(i => new NVector3(i, 0, 0)).ToList();
        Assert.Null(Meshing.CreateMeshGenerator().CreateGeneralMesh(pts, null, Meshing.CreateMeshGeneratorSettings(), ref reason, CancellationToken.None));
        Assert.False(string.IsNullOrEmpty(reason));
    }

    [Fact]
    public void ColourMapNeedsAReferenceMesh()
    {
        var pts = new List<NVector3> { new(1, 1, 0.1), new(2, 2, -0.1) };
        // A null reference mesh fails the colour comparison, and converting a null poly object
        // gives null.
        Assert.False(Meshing.ComparePointsAndMeshMakeColorMesh(null, pts, CancellationToken.None).Successful);
        Assert.Null(Meshing.ConvertPolyObjectToNMesh(null));
    }

    [Fact]
    public void ProjectionNeedsAMesh()
    {
        // An empty NMesh cannot be prepared, and projecting onto it gives null.
        var projectable = Meshing.CreateProjectableMesh(new NMesh());
        Assert.False(projectable.PrepareMesh());
        Assert.Null(projectable.MeshProjectPoints(new List<NVector3> { new(0, 0, 1) }, CancellationToken.None));
    }
}
