using GARSALIA.CAD;
using GARSALIA.CloudOperations;
using GARSALIA.CloudOperations.Reshaper;
using GARSALIA.Core;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Cloud operations through the factory the Bootstrapper installs. The kernel is not
/// present, so its calls fail and the adapter reports that through its own paths.
/// </summary>
public class CloudOperationsReshaperTests
{
    private static readonly ICloudOperations Operations = CloudOperationsFactoryReshaper.GetInstance();

    private static CADEdgePoint EdgePoint() => new() { EdgePoint = new PointAndNormal(new NVector3(1, 2, 3), new NVector3(0, 0, 1)) };

    [Fact]
    public void StripeFilterPresetsAreInInchesWithASixtyDegreeAngleFilter()
    {
        var presets = new[]
        {
            Operations.GetHighDensityStripeFilterConfiguration(),
            Operations.GetSlowAndDetailedStripeFilterConfiguration(),
            Operations.GetNormalStripeFilterConfiguration(),
            Operations.GetFastSmoothedStripeFilterConfiguration()
        };
        Assert.All(presets, p => Assert.Equal(60, p.AngleFilter));
        Assert.Equal(1.0 / 25.4, presets[2].MaxPointSpacing, 12);
        var spacing = presets.Skip(1).Select(p => p.MaxPointSpacing).ToList();
        Assert.Equal(spacing.OrderBy(s => s), spacing);
    }

    [Fact]
    public void EdgePointWithoutReferenceComesFromTheCadEdgePoint()
    {
        Assert.True(Operations.FindEdgePointNoReference(EdgePoint(), ICloudOperations.EdgePointMethod.BH, "E1", false, out var point, out var normal));
        Assert.Equal(new NVector3(1, 2, 3), point);
        Assert.Equal(new NVector3(0, 0, 1), normal);

        Assert.False(Operations.FindEdgePointNoReference(EdgePoint(), ICloudOperations.EdgePointMethod.Invalid, "E1", false, out _, out _));
        Assert.False(Operations.FindEdgePointNoReference(new CADEdgePoint(), ICloudOperations.EdgePointMethod.BK, "E1", false, out _, out _));
    }

    [Fact]
    public void EdgePointOnACloudIsNotFoundWhenTheCloudIsEmptyOrTheKernelFails()
    {
        Assert.False(Operations.FindEdgePointFromCloud(new List<NVector3>(), null, EdgePoint(), ICloudOperations.EdgePointMethod.BH, "E1", true, out var nominal, out _, out var measured));
        Assert.False(nominal.IsValid());
        Assert.False(measured.IsValid());

        var cloud = new List<NVector3> { new(1, 2, 3.1), new(1.1, 2, 3) };
        Assert.False(Operations.FindEdgePointFromCloud(cloud, null, EdgePoint(), ICloudOperations.EdgePointMethod.BK, "E1", true, out _, out _, out measured));
        Assert.False(measured.IsValid());
    }
}
