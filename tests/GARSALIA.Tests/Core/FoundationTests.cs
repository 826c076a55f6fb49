using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Tests.Core;

/// <summary>
/// The foundation rules the jobs rest on where their own tests do not reach them: a direction taken into a
/// frame (the comparison's deltas in its reference frame) and a point's signed distance from a plane (a plane's
/// distance from its nominal).
/// </summary>
public class FoundationTests
{
    [Fact]
    public void ADirectionTurnsWithTheFrameButIsNotMoved()
    {
        var a = new NTransform(0, 0, 90);
        a.SetTranslation(10, 0, 0);

        var direction = new NVector3(1, 0, 0);
        a.TransformVector(ref direction);

        Assert.True((direction - new NVector3(0, 1, 0)).Length() < 1e-9, $"got {direction}");
    }

    [Fact]
    public void APointsDistanceFromAPlaneIsSignedAlongItsNormal()
    {
        var plane = new Plane(new NTransform(new NVector3(0, 0, 2), new NVector3(0, 0, 1)));

        Assert.Equal(5, plane.EvaluatePoint(new NVector3(3, 4, 7)), 9);
    }
}
