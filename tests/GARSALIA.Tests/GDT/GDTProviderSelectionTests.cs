/*
 * Checks which GD&T provider the program's selector picks, and what the Garrolor provider sends to
 * its engine. The selector comes from a composition container built over the assembly of
 * IGDTAnalysis, and its non-public GetProvider is called by reflection, so the test can see the
 * chosen class. The Garrolor tests then read back the JSON request that the provider left in a
 * temp folder named after a unique owner, parse it as an ASME request and delete the folder.
 */
using System.Composition.Hosting;
using System.Reflection;
using GARSALIA.Core;
using GARSALIA.GDT;
using Asme = Garrolor.GDT.ASMEY14P5;

namespace GARSALIA.Tests.GDT;

/// <summary>
/// The selector as the program resolves it (export "Selector" of IGDTAnalysis), and the Garrolor provider with the
/// request it hands to the native engine, with neither GD&amp;T engine present.
/// </summary>
public class GDTProviderSelectionTests
{
    /// <summary>
    /// Built once for the class. GetExport throws if no part exports IGDTAnalysis under the
    /// contract name "Selector", and then every test that uses it fails.
    /// </summary>
    private static readonly IGDTAnalysis Selector = new ContainerConfiguration()
        .WithAssembly(typeof(IGDTAnalysis).Assembly)
        .CreateContainer()
        .GetExport<IGDTAnalysis>("Selector");

    private static readonly UnitsProfile Millimeters = new UnitsProfile { LengthUnits = UnitOfLength.UnitType.Millimeters, AngleUnits = UnitOfAngle.UnitType.Degrees };

    /// <summary>
    /// Nine points on a 3 by 3 grid with 10 mm spacing: x = i % 3 * 10, y = i / 3 * 10, and each
    /// odd i is raised by 0.01, so i = 5 gives (20, 10, 0.01). The 0.01 spread stays inside the
    /// 0.05 tolerance.
    /// </summary>
    private static GDTCheckFlatness FlatnessOnMeasuredPlane()
    {
        var points = new List<GDTMeasurement>();
        for (int i = 0; i < 9; i++)
            points.Add(new GDTMeasurement(new NVector3(i % 3 * 10.0, i / 3 * 10.0, 0.01 * (i % 2)), new NVector3(0, 0, -1), 0.0));
        var feature = new GDTFeature { Name = "PLANE1", Nominal = new GARSALIA.Geometry.Plane(), Measurements = points };
        return new GDTCheckFlatness { Name = "FLAT1", Tolerance = 0.05, Features = new List<GDTFeature> { feature } };
    }

    private static string ChosenProvider(GDTCheck check)
    {
        // If GetProvider is renamed or made public, GetMethod returns null and Invoke throws, so
        // the test fails there.
        MethodInfo getProvider = Selector.GetType().GetMethod("GetProvider", BindingFlags.Instance | BindingFlags.NonPublic);
        return getProvider.Invoke(Selector, new object[] { check }).GetType().Name;
    }

    [Fact]
    public void WithoutTheProviderSelectionFlagAFormCheckGoesToPrizMetrik()
    {
        GDTCheckFlatness check = FlatnessOnMeasuredPlane();

        Assert.Equal("PrizMetrikGDTAnalysis", ChosenProvider(check));
        GDTEvalAttempt result = Selector.EvaluateGDT(check, new List<GDTCheck>(), Millimeters, GDTEvaluationMethods.ISO2017, "PLANE1");

        var unknown = Assert.IsType<GDTEvalUnknown>(result);
        Assert.False(string.IsNullOrWhiteSpace(unknown.ErrorMessages));
        Assert.Equal(GDTResults_old.Status.Unknown, result.GetStatus());
    }

    [Fact]
    public void TheGarrolorProviderSendsAFlatnessCheckAsAnAsmeRequestAndReportsUnknownWithoutItsNativeLibrary()
    {
        // The provider writes the request it sends to the engine into its debug folder, named after the owning feature.
        string owner = "T" + Guid.NewGuid().ToString("N");
        // The "N" format gives 32 hex digits with no hyphens, so the owner prefix matches only the
        // folder written by this run.
        GDTEvalAttempt result = GARSALIA.GDT.GarrolorGDT.GDTAnalysisFactoryGarrolorGDT.GetInstance().EvaluateGDT(FlatnessOnMeasuredPlane(),
            new List<GDTCheck>(), Millimeters, GDTEvaluationMethods.ASME2018, owner);
        // Single fails if the provider wrote no folder or more than one. The folder is deleted
        // before the asserts, so a failing assert does not leave it behind.
        string folder = Directory.GetDirectories(Path.Combine(Path.GetTempPath(), "GarrolorGDT-ASME"), owner + "*").Single();
        Asme.ToleranceRequest request = Asme.ToleranceRequest.Parser.ParseJson(File.ReadAllText(Path.Combine(folder, "ToleranceRequest.json")));
        Directory.Delete(folder, true);

        Asme.Flatness flatness = Assert.Single(request.GeometricTolerances).Flatness;
        var feature = Assert.Single(request.Features);
        Assert.Equal(0.05, flatness.Tolerance);
        Assert.Equal(feature.FeatureId, Assert.Single(flatness.FeatureIds));
        // The measured normals point along -Z, but the request is expected to carry the nominal
        // plane's normal with Z = +1.
        Assert.Equal(1.0, feature.NominalShape.Plane.SurfaceNormal.Z);
        Assert.IsType<GDTEvalUnknown>(result);
        Assert.Equal(GDTResults_old.Status.Unknown, result.GetStatus());
    }

    [Fact]
    public void TheGarrolorProviderSendsAConesDiameterAtItsCentre()
    {
        // A 60 degree cone from z = 10 to 30 has its centre at z = 20, where the diameter is 2 * 20 * tan(30°).
        var cone = new GARSALIA.Geometry.Cone { IncludedAngle = 60, Length = 30, StartOffsetFromOrigin = 10 };
        // A radius of 11.547 is 20 · tan 30° rounded, so the eight points, at 45° steps, lie on
        // the nominal cone at z = 20.
        var points = Enumerable.Range(0, 8).Select(i => new GDTMeasurement(new NVector3(11.547 * Math.Cos(i * Math.PI / 4), 11.547 * Math.Sin(i * Math.PI / 4), 20), NVector3.Invalid, 0.0)).ToList();
        var check = new GDTCheckCircularity { Name = "CIRC1", Tolerance = 0.05, Features = new List<GDTFeature> { new GDTFeature { Name = "CONE1", Nominal = cone, Measurements = points } } };
        string owner = "T" + Guid.NewGuid().ToString("N");
        GARSALIA.GDT.GarrolorGDT.GDTAnalysisFactoryGarrolorGDT.GetInstance().EvaluateGDT(check, new List<GDTCheck>(), Millimeters, GDTEvaluationMethods.ASME2018, owner);
        string folder = Directory.GetDirectories(Path.Combine(Path.GetTempPath(), "GarrolorGDT-ASME"), owner + "*").Single();
        Asme.ToleranceRequest request = Asme.ToleranceRequest.Parser.ParseJson(File.ReadAllText(Path.Combine(folder, "ToleranceRequest.json")));
        Directory.Delete(folder, true);

        // 40 · tan 30° ≈ 23.09401 is matched to 9 decimals, which twice the rounded radius
        // (23.094) cannot meet, so the size must come from the nominal cone.
        Assert.Equal(40 * Math.Tan(Math.PI / 6), Assert.Single(request.Features).NominalShape.Cone.SizeAtCenter, 9);
    }
}
