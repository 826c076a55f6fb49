using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Feature extraction from clouds and meshes (job 12) through the factory the Bootstrapper
/// installs: inputs that are too small give an unsuccessful result; without the kernel the cloud
/// extractions report failure and the mesh extractions pass the kernel's error on.
/// </summary>
public class FeatureExtractionReshaperTests
{
    private static readonly IFeatureExtractionProvider Provider = FeatureExtractionProviderFactoryReshaper.GetInstance();

    private static List<NVector3> Grid() => Enumerable.Range(0, 100).Select(i => new NVector3(i % 10, i / 10, 0)).ToList();

    private static NMesh Square()
    {
        var vertices = new List<NVector3> { new(0, 0, 0), new(10, 0, 0), new(10, 10, 0), new(0, 10, 0) };
        return NMesh.NewMeshFromData(vertices, vertices.Select(_ => new NVector3(0, 0, 1)).ToList(), new List<int> { 3, 0, 1, 2, 3, 0, 2, 3 });
    }

    [Fact]
    public void APlaneNeedsThreePointsAndThenTheKernel()
    {
        var seed = new NVector3(5, 5, 0);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, new List<NVector3> { new(0, 0, 0), new(1, 0, 0) }, seed, 0.1, 10, null).Successful);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, null, seed, 0.1, 10, null).Successful);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, Grid(), seed, 0.1, 10, null).Successful);
    }

    [Fact]
    public void MeshExtractionsPassTheKernelFailureToTheCaller()
    {
        var seeds = new List<NVector3> { new(5, 5, 0) };
        Assert.False(Provider.ExtractPlaneFromMesh(new NMesh(), seeds[0], 0.1).Successful);
        Assert.Throws<DllNotFoundException>(() => Provider.ExtractPlaneFromMesh(Square(), seeds[0], 0.1));
        Assert.Throws<DllNotFoundException>(() => Provider.ExtractSphereFromMesh(Square(), seeds, 0.1));
        Assert.Throws<DllNotFoundException>(() => Provider.ExtractCylinderFromMesh(Square(), seeds, 0.1));
    }
}
