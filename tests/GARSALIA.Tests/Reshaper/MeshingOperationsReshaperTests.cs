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

    private static NMesh Square(double size)
    {
        var vertices = new List<NVector3> { new(0, 0, 0), new(size, 0, 0), new(size, size, 0), new(0, size, 0) };
        return NMesh.NewMeshFromData(vertices, vertices.Select(_ => new NVector3(0, 0, 1)).ToList(), new List<int> { 4, 0, 1, 2, 3 });
    }

    [Fact]
    public void TooFewPointsAreRejectedBeforeMeshing()
    {
        string reason = null;
        var pts = Enumerable.Range(0, 10).Select(i => new NVector3(i, 0, 0)).ToList();
        Assert.Null(Meshing.CreateMeshGenerator().CreateGeneralMesh(pts, null, Meshing.CreateMeshGeneratorSettings(), ref reason, CancellationToken.None));
        Assert.False(string.IsNullOrEmpty(reason));
    }

    [Fact]
    public void ColourMapNeedsAReferenceMeshAndTheKernel()
    {
        var pts = new List<NVector3> { new(1, 1, 0.1), new(2, 2, -0.1) };
        Assert.False(Meshing.ComparePointsAndMeshMakeColorMesh(null, pts, CancellationToken.None).Successful);
        var square = Square(10);
        var valueMesh = NValueMesh.NewMeshFromData(square.Vertices, (List<System.Drawing.Color>)null, square.Normals, square.Faces, square.Vertices.Select(_ => 0.0).ToList());
        Assert.False(Meshing.ComparePointsAndMeshMakeColorMesh(valueMesh, pts, CancellationToken.None).Successful);
        Assert.Null(Meshing.ConvertPolyObjectToNMesh(null));
    }

    [Fact]
    public void ProjectionNeedsAMesh()
    {
        var projectable = Meshing.CreateProjectableMesh(new NMesh());
        Assert.False(projectable.PrepareMesh());
        Assert.Null(projectable.MeshProjectPoints(new List<NVector3> { new(0, 0, 1) }, CancellationToken.None));
    }
}
