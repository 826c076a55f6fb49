/*
 * Swaps a StopColorSettings between its previous colors and colors recomputed for a new number of
 * percent stops and color style. Both sets of colors are computed in the constructor, so the
 * static apply and revert methods only call Set.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    public class ModifyStopColorSettingsWithNewPercentStops
    {
        private readonly StopColorSettings _settings;
        private readonly StopColors _newStopColors;
        private readonly StopColors _previousStopColors;

        public ModifyStopColorSettingsWithNewPercentStops(StopColorSettings settings, int numberOfStops, PercentStopsColorStyle colorStyle)
        {
            _settings = settings;
            _previousStopColors = _settings.CloneColors();
            _newStopColors = _settings.ModifyPercentStops(numberOfStops, colorStyle);
        }

        public static void ModifyPercentStops(ModifyStopColorSettingsWithNewPercentStops h) => h._settings.Set(h._newStopColors);

        public static void RevertModificationOfPercentStops(ModifyStopColorSettingsWithNewPercentStops h) => h._settings.Set(h._previousStopColors);
    }
}
