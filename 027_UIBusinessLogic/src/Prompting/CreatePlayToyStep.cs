/*
 * A prompt step that, when begun, adds a new play toy of type T with the given name to the active
 * play list. It stores the new toy in the shared holder and keeps the command so callers can reach
 * it afterwards.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class CreatePlayToyStep<T> : PromptStepBase where T : PlayToy, new()
{
    public ToyHolder<T> Holder { get; }

    public string NewPlayToyName { get; }

    public CommandWithToyResult<T> CreateCommand { get; private set; }

    public CreatePlayToyStep(IFacade facade, ToyHolder<T> holder, string playToyName)
        : base(facade)
    {
        Holder = holder;
        NewPlayToyName = playToyName;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new CreatePlayToyStep<T>(Facade, Holder, NewPlayToyName);
    }

    protected override void OnBegin()
    {
        // The play list is read at begin time, not at construction. The action text is the
        // localized add-format string filled in with the name.
        CreateCommand = new AddPlayToyCommand<T>(Facade, NewPlayToyName, Facade.PlayToysManager.ActivePlayList, string.Format(Strings.Add_0_Action, NewPlayToyName));
        CreateCommand.Run().Wait();
        // The holder is set only after the command finishes, so readers of Holder see the new toy
        // once OnBegin returns.
        Holder.Toy = CreateCommand.NewToy;
    }
}
