/*
 * Holds the result of a connection check: the status and, only when connected, the live instrument
 * view model.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels;
using UI.Localization;

namespace UI.BusinessLogic.Helpers
{
    public class InstrumentConnectionStatus
    {
        public LiveInstrumentViewModel LiveInstrumentVm { get; init; }
        public ConnectionStatus ConnectionStatus { get; init; }

        public bool Connected => ConnectionStatus == ConnectionStatus.Connected;

        /// <summary>
        /// Puts the instrument name into the localized must-be-connected format string.
        /// </summary>
        public static string MustBeConnectedMessage(string instrumentName) => string.Format(CommandStrings._0__must_be_connected_, instrumentName);
    }
}
