/*
 * Changes the number of percent stops and their color style as an undoable command. It builds two
 * helpers: one swaps the stop colors in StopColorSettings and the other updates the
 * PercentStopColorCharacteristics record. Do applies the colors and then the characteristics, and
 * Undo reverts them in the same order.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    public class ModifyPercentStopsCommand : CommandBase
    {
        private readonly ModifyStopColorSettingsWithNewPercentStops _modifyStopColorSettingsWithNewColorStopSettings;
        private readonly ModifyPercentStopColorCharacteristicsHelper _modifyPercentStopColorCharacteristics;

        public ModifyPercentStopsCommand(IFacade facade, StopColorSettings settings, PercentStopColorCharacteristics colorizerCharacteristics, int newNumberOfStops, PercentStopsColorStyle colorStyle) : base(facade)
        {
            // This helper works out the new stop colors in its constructor, so the result is fixed
            // when the command is created. Both helpers get the same stop count and style, which
            // keeps the colors and the characteristics in agreement.
            _modifyStopColorSettingsWithNewColorStopSettings = new ModifyStopColorSettingsWithNewPercentStops(settings, newNumberOfStops, colorStyle);
            _modifyPercentStopColorCharacteristics = new ModifyPercentStopColorCharacteristicsHelper(colorizerCharacteristics, newNumberOfStops, colorStyle);
        }

        public override Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            ModifyStopColorSettingsWithNewPercentStops.ModifyPercentStops(_modifyStopColorSettingsWithNewColorStopSettings);
            ModifyPercentStopColorCharacteristicsHelper.ModifyPercentStopsCharacteristics(_modifyPercentStopColorCharacteristics);
        }

        public override void Undo()
        {
            ModifyStopColorSettingsWithNewPercentStops.RevertModificationOfPercentStops(_modifyStopColorSettingsWithNewColorStopSettings);
            ModifyPercentStopColorCharacteristicsHelper.RevertModificationOfPercentStopsCharacteristics(_modifyPercentStopColorCharacteristics);
        }

        public override string Description { get => CommandStrings.Set_number_of_color_stops_; set { } }
    }
}
