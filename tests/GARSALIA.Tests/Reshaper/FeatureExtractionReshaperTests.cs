using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Feature extraction from clouds and meshes (job 12) through the factory the Bootstrapper
/// installs: inputs that are too small give an unsuccessful result; without the kernel the cloud
/// extractions report failure.
/// </summary>
public class FeatureExtractionReshaperTests
{
    private static readonly IFeatureExtractionProvider Provider = FeatureExtractionProviderFactoryReshaper.GetInstance();

    private static List<NVector3> Grid() => Enumerable.Range(0, 100).Select(i => new NVector3(i % 10, i / 10, 0)).ToList();

    [Fact]
    public void APlaneNeedsThreePointsAndThenTheKernel()
    {
        var seed = new NVector3(5, 5, 0);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, new List<NVector3> { new(0, 0, 0), new(1, 0, 0) }, seed, 0.1, 10, null).Successful);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, null, seed, 0.1, 10, null).Successful);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, Grid(), seed, 0.1, 10, null).Successful);
    }

    [Fact]
    public void AnEmptyMeshGivesAnUnsuccessfulExtraction()
    {
        Assert.False(Provider.ExtractPlaneFromMesh(new NMesh(), new NVector3(5, 5, 0), 0.1).Successful);
    }
}
