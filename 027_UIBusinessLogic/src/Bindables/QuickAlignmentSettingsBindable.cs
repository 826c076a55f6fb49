/*
 * Reuses the alignment-settings base unchanged. The scale-variation toggle and the scale-reset
 * button are overridden only to add Hide mapping attributes, so quick alignment settings leave out
 * the scale controls.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Bindables.Composite.Alignments.Settings;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public class QuickAlignmentSettingsBindable : AlignmentSettingsBaseBindable
    {
        public QuickAlignmentSettingsBindable(IFacade facade, List<Alignment> alignments)
            : base(facade, alignments)
        {
        }

        [Property(Mapping.Group.None, Hide = true)]
        public override BoolValue VaryScale
        {
            // Returns the base value as is, so the override changes the attributes, not the
            // behaviour.
            get => base.VaryScale;
        }

        [Property(Mapping.Group.None, Hide = true)]
        public override ButtonValue ResetScale
        {
            get => base.ResetScale;
        }
    }
}
