using GARSALIA.CADAlignment;
using GARSALIA.CADAlignment.Reshaper;
using GARSALIA.Core;

namespace GARSALIA.Tests.Reshaper;

/// <summary>
/// Cloud-to-cloud alignment through the factory: with no points the adapter answers with an
/// unsuccessful result instead of throwing.
/// </summary>
public class CADAlignmentReshaperTests
{
    private static readonly ICADAlignment Alignment = CADAlignmentFactoryReshaper.GetInstance();

    [Fact]
    public void MissingInputsGiveAnUnsuccessfulResult()
    {
        Assert.False(Alignment.DoCloudToCloudAlignment(CancellationToken.None, null, new List<NVector3>(), 1, 0).Success);
    }
}
