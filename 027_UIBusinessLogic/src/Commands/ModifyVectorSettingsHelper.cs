/*
 * Applies and reverts prepared changes on vector group settings. Construction snapshots each
 * target, Modify copies each prepared clone onto its target, and Revert copies the snapshots back;
 * the static wrappers only forward.
 */
using System.Collections.Generic;
using System.Linq;

using GARSALIA.Core;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.Commands
{
    public class ModifyVectorSettingsHelper
    {
        private readonly List<(VectorGroupSettings, VectorGroupSettings)> _previousSettings;
        private readonly List<(VectorGroupSettings, VectorGroupSettings)> _newSettings;

        public ModifyVectorSettingsHelper(List<(VectorGroupSettings, VectorGroupSettings)> toModify)
        {
            // The snapshot is taken when the helper is built, not when the pairs were prepared.
            _previousSettings = toModify.Select(s => (s.Item1, s.Item1.MakeCopy())).ToList(); //set the 'old' settings of course to copies.
            _newSettings = toModify;
        }

        public void Modify()
        {
            // Each live object takes the values of its paired clone through Set.
            _newSettings.ForEach(s => s.Item1.Set(s.Item2));
        }

        public void Revert()
        {
            _previousSettings.ForEach(p => p.Item1.Set(p.Item2));
        }

        public static void ModifySettings(ModifyVectorSettingsHelper helper)
        {
            helper.Modify();
        }

        public static void RevertSettings(ModifyVectorSettingsHelper helper)
        {
            helper.Revert();
        }
    }
}
