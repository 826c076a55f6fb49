using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Feature extraction from clouds and meshes through the factory the Bootstrapper installs: inputs
/// that are too small give an unsuccessful result.
/// </summary>
public class FeatureExtractionReshaperTests
{
    private static readonly IFeatureExtractionProvider Provider = FeatureExtractionProviderFactoryReshaper.GetInstance();

    [Fact]
    public void APlaneNeedsThreePoints()
    {
        var seed = new NVector3(5, 5, 0);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, new List<NVector3> { new(0, 0, 0), new(1, 0, 0) }, seed, 0.1, 10, null).Successful);
        Assert.False(Provider.ExtractPlaneFromCloud(CancellationToken.None, null, seed, 0.1, 10, null).Successful);
    }

    [Fact]
    public void AnEmptyMeshGivesAnUnsuccessfulExtraction()
    {
        Assert.False(Provider.ExtractPlaneFromMesh(new NMesh(), new NVector3(5, 5, 0), 0.1).Successful);
    }
}
