/*
 * Round-trips the program's clouds, meshes and shapes through the conversion helpers in Operations
 * to the kernel's form and back, then checks which values survive and which get scaled. Each test
 * converts one way, converts back, and compares with the input. Null, empty and mismatched inputs
 * are checked as well, and they give an empty result, a null result or an exception depending on
 * the helper. The last test checks the kernel vector type's cross product.
 */
using System.IO;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Reshaper.Common;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// How the Reshaper adapters (002) turn the program's clouds, meshes and shapes into the kernel's
/// input and back.
/// </summary>
public class ReshaperConversionTests
{
    /// <summary>
    /// Compares points by the length of their difference, and the failure message shows both
    /// vectors.
    /// </summary>
    private static void AssertClose(NVector3 expected, NVector3 actual, double tolerance = 1e-9) =>
        Assert.True((expected - actual).Length() < tolerance, $"expected {expected}, got {actual}");

    [Fact]
    public void CloudGoesToTheKernelScaledWhileItsDirectionsKeepTheirLength()
    {
        var pts = new List<NVector3> { new(1, 2, 3), new(4, 5, 6) };
        var dirs = new List<NVector3f> { new(0, 0, 1), new(1, 0, 0) };

        // The factor 10 scales only the points, for example (1,2,3) to (10,20,30). The unit
        // directions keep their length.
        var (backPts, backDirs) = Operations.ConvertCloudFromReshaper(Operations.ConvertCloudToReshaper(pts, dirs, 10));

        AssertClose(new NVector3(10, 20, 30), backPts[0]);
        AssertClose(new NVector3(40, 50, 60), backPts[1]);
        Assert.Equal(1f, backDirs[0].z);
        Assert.Equal(1f, backDirs[1].x);
    }

    [Fact]
    public void CloudWithoutUsableDirectionsComesBackWithoutDirections()
    {
        var pts = Enumerable.Range(0, 50).Select(i => new NVector3(i, 0, 0)).ToList();

        var (plain, plainDirs) = Operations.ConvertCloudFromReshaper(Operations.ConvertCloudToReshaper(pts));
        // Exact equality shows that points pass through unchanged when no scale factor is given.
        Assert.Equal(pts, plain);
        Assert.Null(plainDirs);

        var zeroDirs = pts.Select(_ => new NVector3f(0, 0, 0)).ToList();
        var (_, dirsBack) = Operations.ConvertCloudFromReshaper(Operations.ConvertCloudToReshaper(pts, zeroDirs));
        // Directions that are all zero come back as null, the same as when no directions are
        // given.
        Assert.Null(dirsBack);
    }

    [Fact]
    public void CloudArgumentsAreChecked()
    {
        // A null cloud gives a kernel cloud with no points instead of throwing.
        Assert.Equal(0L, (long)Operations.ConvertCloudToReshaper(null).GetPointCount());
        // A null kernel cloud gives empty lists, not null, unlike the null directions above.
        var (pts, dirs) = Operations.ConvertCloudFromReshaper(null);
        Assert.Empty(pts);
        Assert.Empty(dirs);
        // Two points with only one direction is a count mismatch, which throws.
        Assert.Throws<InvalidDataException>(() => Operations.ConvertCloudToReshaper(new List<NVector3> { new(1, 1, 1), new(2, 2, 2) }, new List<NVector3f> { new(0, 0, 1) }));
    }

    [Fact]
    public void MeshFacesBecomeKernelTrianglesAndComeBackScaled()
    {
        var vertices = new List<NVector3> { new(0, 0, 0), new(1, 0, 0), new(1, 1, 0), new(0, 1, 0) };
        var normals = vertices.Select(_ => new NVector3(0, 0, 1)).ToList();
        // The face list holds a vertex count followed by that many indices: one face of four
        // vertices.
        var quad = NMesh.NewMeshFromData(vertices, normals, new List<int> { 4, 0, 1, 2, 3 });

        var poly = Operations.ConvertNMeshToPoly(quad);
        Assert.Equal(2u, poly.GetTriangleNumber());

        var back = Operations.ConvertPolyToNMesh(poly, scaleFactor: 2);
        // The quad comes back as a fan from vertex 0: (0,1,2) and (0,2,3), each prefixed by 3.
        Assert.Equal(new List<int> { 3, 0, 1, 2, 3, 0, 2, 3 }, back.Faces);
        // Vertex (1,1,0) scaled by 2 gives (2,2,0). Normals are not scaled.
        AssertClose(new NVector3(2, 2, 0), back.Vertices[2]);
        AssertClose(new NVector3(0, 0, 1), back.Normals[0]);

        // An empty mesh gives an empty kernel mesh, while a null input gives null in either
        // direction.
        Assert.Equal(0u, Operations.ConvertNMeshToPoly(new NMesh()).GetTriangleNumber());
        Assert.Null(Operations.ConvertNMeshToPoly(null));
        Assert.Null(Operations.ConvertPolyToNMesh(null));
    }

    [Fact]
    public void ShapesKeepTheirDefiningValuesThroughTheKernelForm()
    {
        var sphere = Operations.ConvertSphereFromReshaper(Operations.ConvertSphereToReshaper(new Sphere(new NVector3(1, 2, 3), 4)));
        AssertClose(new NVector3(1, 2, 3), sphere.GetReduciblePoint());
        Assert.Equal(4, sphere.Radius);

        var cylinder = new Cylinder { Radius = 2, Length = 5 };
        cylinder.Set(new NVector3(1, 0, 0), new NVector3(0, 0, 3));
        var cylinderBack = Operations.ConvertCylinderFromReshaper(Operations.ConvertCylinderToReshaper(cylinder));
        AssertClose(new NVector3(0, 0, 1), cylinderBack.GetDirection());
        // Radius and length come back unchanged, and the direction comes back as a unit vector
        // along Z.
        Assert.Equal((2.0, 5.0), (cylinderBack.Radius, cylinderBack.Length));

        var circle = new Circle();
        circle.Set(new NVector3(0, 1, 0), new NVector3(1, 0, 0), 3);
        var circleBack = Operations.ConvertCircleFromReshaper(Operations.ConvertCircleToReshaper(circle));
        AssertClose(new NVector3(0, 1, 0), circleBack.GetReduciblePoint());
        Assert.Equal(3, circleBack.Radius);

        // Null shapes convert to null instead of throwing.
        Assert.Null(Operations.ConvertSphereToReshaper(null));
        Assert.Null(Operations.ConvertSlotToReshaper(null));
    }

    [Fact]
    public void KernelCrossProductKeepsItsLengthAndIsZeroForParallelVectors()
    {
        // The vectors are perpendicular, so the product's length is 2 × 3 = 6, along Z.
        var product = new valradex.Math.MGVectorT<double>(2, 0, 0).cross(new valradex.Math.MGVectorT<double>(0, 3, 0));
        Assert.Equal((0.0, 0.0, 6.0), (product.X, product.Y, product.Z));

        // (2,4,6) is twice (1,2,3), so the vectors are parallel and the product is zero.
        var parallel = new valradex.Math.MGVectorT<double>(1, 2, 3).cross(new valradex.Math.MGVectorT<double>(2, 4, 6));
        Assert.Equal((0.0, 0.0, 0.0), (parallel.X, parallel.Y, parallel.Z));
    }
}
