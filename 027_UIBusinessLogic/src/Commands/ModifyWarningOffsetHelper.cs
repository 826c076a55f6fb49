/*
 * Switches warning-offset settings between two states. Modify writes the new settings into the
 * live object, and Unmodify writes back a copy taken at construction.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{

    public class ModifyWarningOffsetHelper
    {
        private readonly WarningStopValueSettings _settings;
        private readonly WarningStopValueSettings _newSettings;
        private readonly WarningStopValueSettings _previousSettings;


        public ModifyWarningOffsetHelper(WarningStopValueSettings settings, WarningStopValueSettings newSettings)
        {
            // The copy is made before anything changes, since _settings is the very object that
            // Modify overwrites.
            _previousSettings = settings.MakeCopy();
            _settings = settings;
            _newSettings = newSettings;
        }

        public static void Modify(ModifyWarningOffsetHelper h)
        {
            h._settings.Set(h._newSettings);
        }

        public static void Unmodify(ModifyWarningOffsetHelper h)
        {
            h._settings.Set(h._previousSettings);
        }
    }
}
