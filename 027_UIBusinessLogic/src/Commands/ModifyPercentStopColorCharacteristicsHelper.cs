/*
 * Stores the old and new number of stops and percent-stops color style for one
 * PercentStopColorCharacteristics object so a command can apply and undo them. The static methods
 * are the entry points, and they call the private setters.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ModifyPercentStopColorCharacteristicsHelper
    {
        private readonly PercentStopColorCharacteristics _settings;
        private readonly int _newNumberOfStops;
        private readonly int _previousNumberOfStops;
        private readonly PercentStopsColorStyle _newColorStyle;
        private readonly PercentStopsColorStyle _previousColorStyle;

        /// <summary>
        /// The previous values are read here, so the helper must be created before the
        /// characteristics change. Created afterwards, undo would restore the new values.
        /// </summary>
        public ModifyPercentStopColorCharacteristicsHelper(PercentStopColorCharacteristics settings, int newNumberOfStops, PercentStopsColorStyle newColorStyle)
        {
            _settings = settings;

            _previousNumberOfStops = settings.NumberOfStops;
            _newNumberOfStops = newNumberOfStops;

            _previousColorStyle = settings.PercentStopsColorStyle;
            _newColorStyle = newColorStyle;

        }

        /// <summary>
        /// Writes the number of stops before the color style; SetToOld uses the same order.
        /// </summary>
        private void SetToNew()
        {
            _settings.NumberOfStops = _newNumberOfStops;

            _settings.PercentStopsColorStyle = _newColorStyle;
        }

        private void SetToOld()
        {
            _settings.NumberOfStops = _previousNumberOfStops;

            _settings.PercentStopsColorStyle = _previousColorStyle;
        }

        public static void ModifyPercentStopsCharacteristics(ModifyPercentStopColorCharacteristicsHelper h) => h.SetToNew();

        public static void RevertModificationOfPercentStopsCharacteristics(ModifyPercentStopColorCharacteristicsHelper h) => h.SetToOld();
    }
}
