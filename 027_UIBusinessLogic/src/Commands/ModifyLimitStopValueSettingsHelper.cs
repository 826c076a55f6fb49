/*
 * Applies or reverts a settings change in place. The live settings object is overwritten either
 * with the new settings or with a copy of itself taken when the helper was built.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    public class ModifyLimitStopValueSettingsHelper
    {
        private readonly IStopLimitValueSetting _existingSettings;
        private readonly IStopLimitValueSetting _newSettings;
        private readonly IStopLimitValueSetting _originalSettings;

        public ModifyLimitStopValueSettingsHelper(IStopLimitValueSetting existingSettings,
            IStopLimitValueSetting newSettings)
        {
            // The copy is taken here, before any Modify, so Unmodify returns to the state at
            // construction even after Modify has run.
            _originalSettings = existingSettings.MakeCopy();
            _existingSettings = existingSettings;
            _newSettings = newSettings;
        }

        public static void Modify(ModifyLimitStopValueSettingsHelper h)
        {
            h._existingSettings.Set(h._newSettings);
        }

        public static void Unmodify(ModifyLimitStopValueSettingsHelper h)
        {
            h._existingSettings.Set(h._originalSettings);
        }
    }
}
