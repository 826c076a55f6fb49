/*
 * Turns MeshGeneratorSettings into JSON with MeshGeneratorJsonClasses.GenerateJson and a length
 * factor of 25.4, then checks the parsed tree.
 */
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// How the meshing adapter (054) turns the user's mesh settings into the kernel's meshing input.
/// </summary>
public class MeshGeneratorSettingsReshaperTests
{
    [Fact]
    public void LengthsAreScaledAndOnlyTheEnabledStepsAreWritten()
    {
        var settings = new MeshGeneratorSettings { AverageEdgeLength = 2, SmallestHoleDiameter = 5, Smoothing = 0, Reduce = true, ReduceMaxEdgeLength = 3, MaximalHoleElongationRatio = 0.5 };

        var json = Newtonsoft.Json.Linq.JObject.Parse(MeshGeneratorJsonClasses.GenerateJson(settings, 25.4));

        // Lengths are multiplied by the factor: 2 · 25.4 = 50.8 and 5 · 25.4 = 127.
        Assert.Equal(50.8, (double)json["MainParameters"]["AverageEdgeLength"], 9);
        Assert.Equal(127, (double)json["MainParameters"]["SmallestHoleDiameter"], 9);
        // A Smoothing of 0 and an unset Refine both leave their entries out. Reduce's
        // MaxEdgeLength of 3 is expected as given, not multiplied by 25.4.
        Assert.Null(json["PostProcessMesh"]["Smoothing"]);
        Assert.Null(json["PostProcessMesh"]["Refine"]);
        Assert.Equal(3, (double)json["PostProcessMesh"]["Reduce"]["MaxEdgeLength"]);
        Assert.Null(json["InitialMeshing"]["MaximalHoleElongationRatio"]);
    }

    [Fact]
    public void AnUnlimitedHoleDiameterIsNotScaled()
    {
        // An unlimited diameter is given as -1, and it must come out as -1, not -25.4.
        var settings = new MeshGeneratorSettings { SmallestHoleDiameter = -1 };
        var json = Newtonsoft.Json.Linq.JObject.Parse(MeshGeneratorJsonClasses.GenerateJson(settings, 25.4));
        Assert.Equal(-1, (double)json["MainParameters"]["SmallestHoleDiameter"]);
    }
}
