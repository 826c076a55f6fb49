/*
 * Opens the video drive view of a connected instrument that supports it. Each failure is stored in
 * LastException and then thrown: a missing instrument, a missing instrument view model or live
 * view model, or no video support.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class ShowPopupVideoDriveCommand : CommandBase
    {
        public override string Description { get; set; } = Localization.PropertyStrings.ShowOverviewCamera;

        /// <summary>
        /// This constructor leaves Instrument null; it must be set through the property before Do,
        /// or Do fails.
        /// </summary>
        public ShowPopupVideoDriveCommand(IFacade facade) : base(facade)
        {
        }

        public override Exception CanExecuteException
        {
            get => null;
        }

        public ShowPopupVideoDriveCommand(IFacade facade, Instrument instrument) : base(facade)
        {
            Instrument = instrument;
        }

        public Instrument Instrument { get; set; }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (Instrument == null) {
                var noInstException = new CommandFailureException(Localization.Strings.NoInstrumentDefined);
                LastException = noInstException;
                throw noInstException;
            }

            // get viewModel first, prerequisite to being able to access the LiveInstrument
            if (Facade.ViewModelManager.ViewModelForToy(Instrument) is InstrumentToyViewModel toyVM) {
                // A missing live view model yields false through the ?? false, so it also leads to
                // the failure below.
                if (toyVM.LiveInstrumentVM?.LiveInstrument.HasVideoSupport ?? false) {
                    toyVM.LiveInstrumentVM.LiveInstrument.ShowVideoDrive();
                    return;
                }
            }

            var instFailure = new CommandFailureException(string.Format(Localization.Strings.InstIsNotConnectedOrNotVideoDrivable, Instrument.Name));
            LastException = instFailure;
            throw instFailure;
        }
    }
}
