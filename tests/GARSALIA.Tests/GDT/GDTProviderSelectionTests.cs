using System.Composition.Hosting;
using System.Reflection;
using GARSALIA.Core;
using GARSALIA.GDT;
using PrizMetrik.GdtAnalysis;

namespace GARSALIA.Tests.GDT;

/// <summary>
/// The selector as the program resolves it (export "Selector" of IGDTAnalysis), with neither GD&amp;T
/// engine present.
/// </summary>
public class GDTProviderSelectionTests
{
    private static readonly IGDTAnalysis Selector = new ContainerConfiguration()
        .WithAssembly(typeof(IGDTAnalysis).Assembly)
        .CreateContainer()
        .GetExport<IGDTAnalysis>("Selector");

    internal static readonly UnitsProfile Millimeters = new UnitsProfile { LengthUnits = UnitOfLength.UnitType.Millimeters, AngleUnits = UnitOfAngle.UnitType.Degrees };

    internal static GDTCheckFlatness FlatnessOnMeasuredPlane()
    {
        var points = new List<GDTMeasurement>();
        for (int i = 0; i < 9; i++)
            points.Add(new GDTMeasurement(new NVector3(i % 3 * 10.0, i / 3 * 10.0, 0.01 * (i % 2)), new NVector3(0, 0, -1), 0.0));
        var feature = new GDTFeature { Name = "PLANE1", Nominal = new GARSALIA.Geometry.Plane(), Measurements = points };
        return new GDTCheckFlatness { Name = "FLAT1", Tolerance = 0.05, Features = new List<GDTFeature> { feature } };
    }

    private static string ChosenProvider(GDTCheck check)
    {
        MethodInfo getProvider = Selector.GetType().GetMethod("GetProvider", BindingFlags.Instance | BindingFlags.NonPublic);
        return getProvider.Invoke(Selector, new object[] { check }).GetType().Name;
    }

    [Theory]
    [InlineData(GDTEvaluationMethods.ASME2018)]
    [InlineData(GDTEvaluationMethods.ISO2017)]
    public void Without_the_provider_selection_flag_a_form_check_goes_to_PrizMetrik_under_any_standard(GDTEvaluationMethods standard)
    {
        GDTCheckFlatness check = FlatnessOnMeasuredPlane();

        Assert.Equal("PrizMetrikGDTAnalysis", ChosenProvider(check));
        GDTEvalAttempt result = Selector.EvaluateGDT(check, new List<GDTCheck>(), Millimeters, standard, "PLANE1");

        var unknown = Assert.IsType<GDTEvalUnknown>(result);
        Assert.False(string.IsNullOrWhiteSpace(unknown.ErrorMessages));
        Assert.Equal(GDTResults_old.Status.Unknown, result.GetStatus());
    }

    [Fact]
    public void The_Garrolor_provider_reports_unknown_when_its_native_library_is_missing()
    {
        IGDTAnalysis garrolor = GARSALIA.GDT.GarrolorGDT.GDTAnalysisFactoryGarrolorGDT.GetInstance();

        GDTEvalAttempt result = garrolor.EvaluateGDT(FlatnessOnMeasuredPlane(), new List<GDTCheck>(), Millimeters, GDTEvaluationMethods.ASME2018, "PLANE1");

        Assert.IsType<GDTEvalUnknown>(result);
        Assert.Equal(GDTResults_old.Status.Unknown, result.GetStatus());
    }

    [Fact]
    public void The_PrizMetrik_stand_in_never_passes_a_check()
    {
        var annotation = new GdtFlatness { Tolerance = 0.05 };
        var messages = new CommandErrorMessageCollection();

        bool evaluated = annotation.EvaluatePerStandardWithMsgs(GdtObject.GdtStandard.Asme_14_5_2018, messages);

        Assert.False(evaluated);
        Assert.Equal(GdtAnnotation.GdtEvaluationStatus.NotOk, annotation.Status);
        Assert.True(double.IsNaN(annotation.MeasuredDeviation));
        Assert.Equal(ErrorMessage.Severity.Fatal, Assert.Single(messages).ErrorSeverity);
        Assert.Empty(annotation.GetResults());
    }
}
