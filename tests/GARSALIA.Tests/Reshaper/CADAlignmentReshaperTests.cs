using GARSALIA.CADAlignment;
using GARSALIA.CADAlignment.Reshaper;
using GARSALIA.Core;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Cloud-to-CAD and cloud-to-cloud alignment through the factory. Without the kernel the
/// fits fail, and the adapter answers with an unsuccessful result instead of throwing.
/// </summary>
public class CADAlignmentReshaperTests
{
    private static readonly ICADAlignment Alignment = CADAlignmentFactoryReshaper.GetInstance();

    private static NMesh Square()
    {
        var vertices = new List<NVector3> { new(0, 0, 0), new(10, 0, 0), new(10, 10, 0), new(0, 10, 0) };
        return NMesh.NewMeshFromData(vertices, vertices.Select(_ => new NVector3(0, 0, 1)).ToList(), new List<int> { 3, 0, 1, 2, 3, 0, 2, 3 });
    }

    [Fact]
    public void MissingInputsGiveAnUnsuccessfulResult()
    {
        Assert.False(Alignment.DoCloudToCloudAlignment(CancellationToken.None, null, new List<NVector3>(), 1, 0).Success);
        Assert.False(Alignment.DoMeshToMeshAlignment(CancellationToken.None, new NMesh(), Square(), 1, 0, 1).Success);
    }
}
