using GARSALIA.Core;
using GARSALIA.Meshing;
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Mesh operations (jobs 13 and 15) through the factory the Bootstrapper installs: the adapter's
/// argument checks, and its answers when the kernel is not present.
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
    public void StlExportWritesTheMeshInTheExportUnitAndFrame()
    {
        var path = Path.Combine(Path.GetTempPath(), $"reshaper-{Guid.NewGuid()}.stl");
        try
        {
            // An inch square (as a building in inches holds it) written in millimetres.
            var frame = new NTransform();
            frame.SetTranslation(1, 0, 0);
            Assert.True(Meshing.ConvertMeshToSTL(Square(1), UnitOfLength.UnitType.Inches, UnitOfLength.UnitType.Millimeters, frame, path));

            var bytes = File.ReadAllBytes(path);
            Assert.Equal(84 + 2 * 50, bytes.Length);
            Assert.Equal(2u, BitConverter.ToUInt32(bytes, 80));
            var xs = Enumerable.Range(0, 6).Select(v => BitConverter.ToSingle(bytes, 84 + (v / 3) * 50 + 12 + (v % 3) * 12)).ToList();
            Assert.Equal(-25.4f, xs.Min(), 4);
            Assert.Equal(0f, xs.Max(), 4);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ProjectionNeedsAMeshAndTheKernel()
    {
        var projectable = Meshing.CreateProjectableMesh(new NMesh());
        Assert.False(projectable.PrepareMesh());
        Assert.Null(projectable.MeshProjectPoints(new List<NVector3> { new(0, 0, 1) }, CancellationToken.None));

        projectable = Meshing.CreateProjectableMesh(Square(10));
        Assert.True(projectable.PrepareMesh());
        Assert.Null(projectable.MeshProjectPoints(new List<NVector3> { new(1, 1, 1) }, CancellationToken.None));
    }

    [Fact]
    public void SettingsFromDataNeedTheKernel()
    {
        var pts = Enumerable.Range(0, 30).Select(i => new NVector3(i % 5, i / 5, 0)).ToList();
        Assert.Throws<DllNotFoundException>(() => Meshing.UseDataToConfigureSettings(pts, Meshing.CreateMeshGeneratorSettings()));
    }
}
