/*
 * Calls the reshaper cloud-operations adapter's edge-point searches with one CAD edge point, and
 * checks which inputs give a point and which are refused.
 */
using GARSALIA.CAD;
using GARSALIA.CloudOperations;
using GARSALIA.CloudOperations.Reshaper;
using GARSALIA.Core;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Cloud operations through the factory the Bootstrapper installs: the edge points the adapter
/// finds, or refuses, before it asks the kernel.
/// </summary>
public class CloudOperationsReshaperTests
{
    private static readonly ICloudOperations Operations = CloudOperationsFactoryReshaper.GetInstance();

    /// <summary>
    /// Builds a new edge point on each call, at (1, 2, 3) with normal +Z, so no call can change
    /// another's input.
    /// </summary>
    private static CADEdgePoint EdgePoint() => new() { EdgePoint = new PointAndNormal(new NVector3(1, 2, 3), new NVector3(0, 0, 1)) };

    [Fact]
    public void EdgePointWithoutReferenceComesFromTheCadEdgePoint()
    {
        Assert.True(Operations.FindEdgePointNoReference(EdgePoint(), ICloudOperations.EdgePointMethod.BH, "E1", false, out var point, out var normal));
        Assert.Equal(new NVector3(1, 2, 3), point);
        Assert.Equal(new NVector3(0, 0, 1), normal);

        // The same point is refused with the Invalid method, and an empty CADEdgePoint is refused
        // even with a valid method.
        Assert.False(Operations.FindEdgePointNoReference(EdgePoint(), ICloudOperations.EdgePointMethod.Invalid, "E1", false, out _, out _));
        Assert.False(Operations.FindEdgePointNoReference(new CADEdgePoint(), ICloudOperations.EdgePointMethod.BK, "E1", false, out _, out _));
    }

    [Fact]
    public void EdgePointOnAnEmptyCloudIsNotFound()
    {
        // With an empty cloud the search fails, and both out points are expected to be invalid
        // rather than left holding a usable value.
        Assert.False(Operations.FindEdgePointFromCloud(new List<NVector3>(), null, EdgePoint(), ICloudOperations.EdgePointMethod.BH, "E1", true, out var nominal, out _, out var measured));
        Assert.False(nominal.IsValid());
        Assert.False(measured.IsValid());
    }
}
