/*
 * Plays by issuing a command that shows the video-drive popup for the toy's instrument. Choosing
 * the instrument is left to the single-instrument base class, and this class only supplies the
 * prompt label for that step.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur(nameof(PlayPopupInstrumentVideoDriveViewModel), 0)]
public class PlayPopupInstrumentVideoDriveViewModel
    : PlayToyWithSingleInstrumentViewModelBase<PlayPopupInstrumentVideoDrive>
{
    protected PlayPopupInstrumentVideoDriveViewModel(BlurSerializer s) : base(s)
    {
    }

    public PlayPopupInstrumentVideoDriveViewModel(
        PlayPopupInstrumentVideoDrive toy,
        IFacade facade)
        : base(toy, facade)
    {
    }
    protected override ICommandBase? GetPlay()
    {
        // The toy's data is read when the toy is played, not when the view model is created.
        return new ShowPopupVideoDriveCommand(Facade, Toy.GetData()!);
    }

    protected override string PickInstrumentStepLabel => PromptingStrings.Select_the_instrument_to_show_the_overview_camera;
}
