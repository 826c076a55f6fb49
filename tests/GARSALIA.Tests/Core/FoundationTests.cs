using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Tests.Core;

/// <summary>
/// The foundation rules the jobs rest on: frames, the project's serializer and projections.
/// </summary>
public class FoundationTests
{
    private static void AssertClose(NVector3 expected, NVector3 actual, double tolerance = 1e-9) =>
        Assert.True((expected - actual).Length() < tolerance, $"expected {expected}, got {actual}");

    [Fact]
    public void TransformCompositionAndInverseMapPointsAndDirections()
    {
        var a = new NTransform(0, 0, 90);
        a.SetTranslation(10, 0, 0);
        var b = new NTransform(90, 0, 0);
        b.SetTranslation(0, 5, 0);
        var p = new NVector3(1, 2, 3);

        AssertClose(new NVector3(8, 1, 0), a * p - new NVector3(0, 0, 3));
        AssertClose(a * (b * p), (a * b) * p);
        AssertClose(p, a.Inverse() * (a * p));
        AssertClose(p, !(a * b) * (a * (b * p)));

        var direction = new NVector3(1, 0, 0);
        a.TransformVector(ref direction);
        AssertClose(new NVector3(0, 1, 0), direction);
    }

    [Fact]
    public void SerializerReadsBackAGraphWithEveryKindOfMember()
    {
        var frame = new NTransform(10, 20, 30);
        frame.SetTranslation(1, 2, 3);
        var plane = new Plane(frame);
        var graph = new Dictionary<string, object>
        {
            ["frame"] = frame,
            ["plane"] = plane,
            ["samePlane"] = plane,
            ["points"] = new List<NVector3> { new NVector3(1, 2, 3), NVector3.Invalid },
            ["name"] = "part 7",
            ["unit"] = UnitOfLength.UnitType.Inches,
            ["count"] = (int?)42,
            ["nested"] = new List<GeometryBase> { new Line(new NVector3(0, 0, 0), new NVector3(0, 0, 5)) },
        };

        using var stream = new MemoryStream();
        BlurSerializer.Serialize(stream, graph);
        stream.Position = 0;
        var copy = (Dictionary<string, object>)BlurSerializer.Deserialize(stream);

        Assert.True(((NTransform)copy["frame"]).IsEqualWithinTolerance(frame));
        var planeCopy = Assert.IsType<Plane>(copy["plane"]);
        Assert.True(planeCopy.IsEqualWithinTolerance(plane, 1e-12, 1e-12));
        Assert.Same(planeCopy, copy["samePlane"]);
        var points = (List<NVector3>)copy["points"];
        AssertClose(new NVector3(1, 2, 3), points[0]);
        Assert.False(points[1].IsValid());
        Assert.Equal("part 7", copy["name"]);
        Assert.Equal(UnitOfLength.UnitType.Inches, copy["unit"]);
        Assert.Equal(42, copy["count"]);
        Assert.Equal(5, Assert.IsType<Line>(Assert.Single((List<GeometryBase>)copy["nested"])).Length);
    }

    [Fact]
    public void PointsProjectOntoPlaneAndLine()
    {
        var plane = new Plane(new NTransform(new NVector3(0, 0, 2), new NVector3(0, 0, 1)));
        var onPlane = plane.ProjectPoint(new NVector3(3, 4, 7));
        AssertClose(new NVector3(3, 4, 2), onPlane.point);
        AssertClose(new NVector3(0, 0, 1), onPlane.normal);
        Assert.Equal(5, plane.EvaluatePoint(new NVector3(3, 4, 7)), 9);

        var line = new Line(new NVector3(1, 1, 0), new NVector3(1, 1, 10));
        AssertClose(new NVector3(1, 1, 4), line.ProjectPoint(new NVector3(5, -2, 4)).point);
        AssertClose(new NVector3(1, 1, 10), line.ProjectPointBoundedSnapToEnds(new NVector3(0, 0, 25)));
    }
}
