/*
 * A play toy that makes a chosen frame the working frame. The frame is stored as the toy's data.
 * It is picked with a button that starts a two-step prompt: the first step fills a shared
 * ToyHolder, and the second writes the held frame into the toy. Playing wraps the stored frame in
 * a SetWorkingFrameCommand, and throws if no frame has been chosen.
 */
namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using Strings = UI.Localization.Strings;
using UI.BusinessLogic.Mapping;

[Blur("PlaySetWorkingFrameViewModel", 0)]
public class PlaySetWorkingFrameViewModel : PlayToyWithDataViewModel<PlayWorkingFrame, FrameToy>
{
    private ButtonValue? _selectFrame;

    protected PlaySetWorkingFrameViewModel(BlurSerializer s) : base(s)
    {
    }

    public PlaySetWorkingFrameViewModel(PlayWorkingFrame toy, IFacade facade) : base(toy, facade)
    {
    }

    protected override ICommandBase? GetPlay()
    {
        // A play without a frame fails here instead of producing a command.
        if (Toy.GetData() == null)
        {
            throw new ArgumentNullException();
        }

        return new SetWorkingFrameCommand(Facade, Toy.GetData()!);
    }

    [Property(Order = 15, PreferedTemplate = "CapsuleLabelLeft")]
    public ButtonValue SelectFrame
    {
        get
        {
            // The button's value text shows the chosen frame's name, or the pick prompt when there
            // is none.
            return _selectFrame ??= new ButtonValue(
                () => Strings.Set_Working_Frame,
                () => Toy.GetData()?.Name ?? PromptingStrings.Pick___,
                DisplayPropertyTooltip.None,
                HorizontalAlignment.Stretch)
            {
                OnUserClicked = () =>
                {
                    // Shared by both steps: the selection step fills it, and the replace step
                    // reads it.
                    var toyHolder = new ToyHolder<FrameToy>();

                    var selectFrameStep = new SetPlayWorkingFrameStep(Facade, toyHolder);

                    var replaceDataStep = new ReplacePlayToyDataStep<PlayWorkingFrame, FrameToy>(Facade, Toy, toyHolder);

                    // The steps run in list order, so the frame is selected before the data is
                    // replaced.
                    Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade,
                        new List<IPromptStep>
                        {
                            selectFrameStep,
                            replaceDataStep,
                        },
                        () => Strings.Set_Working_Frame));

                    // The click itself yields no command; the change happens through the prompt
                    // workflow.
                    return null;
                },
                EnabledCheck = () => Toy.Locked == false
            };
        }
    }
}
