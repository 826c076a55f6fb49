/*
 * Settings bindings for network alignments. Only VaryScale is overridden to hide it; unlike the
 * frame and cloud bindables, ResetScale is not overridden here.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

public class NetworkAlignmentSettingsBindable : AlignmentSettingsBaseBindable
{
    public NetworkAlignmentSettingsBindable(IFacade facade, List<Alignment> alignments)
        : base(facade, alignments) { }

    [Property(Group.None, true, 1000, null, Hide = true)]
    public override BoolValue VaryScale => base.VaryScale;
}
