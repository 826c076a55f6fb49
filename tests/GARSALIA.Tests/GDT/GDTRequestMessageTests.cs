using Garrolor.FeatureCommunication;
using Google.Protobuf;
using Asme = Garrolor.GDT.ASMEY14P5;
using Iso = Garrolor.GDT.ISOGPS;

namespace GARSALIA.Tests.GDT;

/// <summary>
/// The request messages the Garrolor provider hands to the native engine: a flatness check as the
/// provider translates it, and the ISO twin through its bytes.
/// </summary>
public class GDTRequestMessageTests
{
    private static Feature PlaneFeature() => new Feature
    {
        FeatureId = 7,
        NominalShape = new Shape
        {
            Plane = new Plane
            {
                Center = new Vector3 { X = 1, Y = 2, Z = 3 },
                SurfaceNormal = new Vector3 { Z = 1 },
            },
        },
    };

    [Fact]
    public void The_Garrolor_provider_translates_a_flatness_check_into_an_ASME_request()
    {
        // The provider writes the request it sends to the engine into its debug folder, named after the owning feature.
        string owner = "T" + Guid.NewGuid().ToString("N");
        GARSALIA.GDT.GarrolorGDT.GDTAnalysisFactoryGarrolorGDT.GetInstance().EvaluateGDT(GDTProviderSelectionTests.FlatnessOnMeasuredPlane(),
            new List<GARSALIA.GDT.GDTCheck>(), GDTProviderSelectionTests.Millimeters, GARSALIA.GDT.GDTEvaluationMethods.ASME2018, owner);
        string folder = Directory.GetDirectories(Path.Combine(Path.GetTempPath(), "GarrolorGDT-ASME"), owner + "*").Single();

        Asme.ToleranceRequest request = Asme.ToleranceRequest.Parser.ParseJson(File.ReadAllText(Path.Combine(folder, "ToleranceRequest.json")));
        Directory.Delete(folder, true);

        Asme.Flatness flatness = Assert.Single(request.GeometricTolerances).Flatness;
        Feature feature = Assert.Single(request.Features);
        Assert.Equal(0.05, flatness.Tolerance);
        Assert.Equal(feature.FeatureId, Assert.Single(flatness.FeatureIds));
        Assert.Equal(1.0, feature.NominalShape.Plane.SurfaceNormal.Z);
    }

    [Fact]
    public void The_ISO_twin_is_its_own_message()
    {
        var request = new Iso.ToleranceRequest { ToleranceRequestId = 3 };
        request.Features.Add(PlaneFeature());
        var sizeTolerance = new Iso.SizeTolerance { ToleranceId = 2, LowerBoundary = 9.9, UpperBoundary = 10.1 };
        sizeTolerance.LowerSizeDefinition.Add(new Iso.SizeModifier { Symbol = Iso.SizeModifier.Types.SizeSymbol.MolrmsUpper });
        request.SizeTolerances.Add(sizeTolerance);

        Iso.ToleranceRequest parsed = Iso.ToleranceRequest.Parser.ParseFrom(request.ToByteArray());

        Assert.Equal(3UL, parsed.ToleranceRequestId);
        Assert.Equal(Iso.SizeModifier.Types.SizeSymbol.MolrmsUpper, parsed.SizeTolerances[0].LowerSizeDefinition[0].Symbol);
        Assert.Equal(10.1, parsed.SizeTolerances[0].UpperBoundary);
        Assert.Throws<InvalidProtocolBufferException>(() => Iso.ToleranceRequest.Parser.ParseFrom(new byte[] { 0x0A, 0x05 }));
    }
}
