/*
 * Behavior for network alignments: it gives the network display name and, when newly constructed,
 * NetworkAlignmentSettings.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("AlignmentNetworkBehavior", 0)]
public class AlignmentNetworkBehavior : AlignmentBehavior
{
    public override string DescriptiveName => Strings.Network_Alignment;

    public AlignmentNetworkBehavior()
    {
        Settings = new NetworkAlignmentSettings();
    }

    protected AlignmentNetworkBehavior(BlurSerializer s) : base(s)
    {
    }
}
