/*
 * Settings bindings for frame alignments. Beyond the base, it only overrides VaryScale and
 * ResetScale to mark both hidden, and both still return the base values.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

public class FrameAlignmentSettingsBindable : AlignmentSettingsBaseBindable
{
    public FrameAlignmentSettingsBindable(IFacade facade, List<Alignment> alignments)
        : base(facade, alignments) { }

    [Property(Group.None, true, 1000, null, Hide = true)]
    public override BoolValue VaryScale => base.VaryScale;

    [Property(Group.None, true, 1000, null, Hide = true)]
    public override ButtonValue ResetScale => base.ResetScale;
}
