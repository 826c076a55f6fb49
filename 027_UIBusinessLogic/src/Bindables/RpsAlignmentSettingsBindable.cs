/*
 * Uses the shared alignment-settings base with nothing added. Its properties, commands and
 * enablement all come from the base built with the given facade and alignments.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Enums;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Bindables
{
    public class RpsAlignmentSettingsBindable : AlignmentSettingsBaseBindable
    {
        public RpsAlignmentSettingsBindable(IFacade facade, List<Alignment> alignments)
            : base(facade, alignments)
        {
        }
    }
}
