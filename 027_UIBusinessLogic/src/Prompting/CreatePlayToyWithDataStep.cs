/*
 * A prompt step that, when begun, creates a play toy of type T in the active play list and exposes
 * it through NewPlayToy. The toy currently in the holder becomes the new play toy's data. The
 * holder here is an input read at begin time, not an output.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class CreatePlayToyWithDataStep<T, TData> : PromptStepBase where T : PlayToyWithData<TData>, new() where TData : MetrologyBuildingToy
{
    public ToyHolder<TData> Holder { get; }
    public string NewPlayToyName { get; }
    public T NewPlayToy { get; private set; }

    public CreatePlayToyWithDataStep(IFacade facade, ToyHolder<TData> holder, string playToyName)
        : base(facade)
    {
        Holder = holder;
        NewPlayToyName = playToyName;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new CreatePlayToyWithDataStep<T, TData>(Facade, Holder, NewPlayToyName);
    }

    protected override void OnBegin()
    {
        // Holder.Toy is read now rather than at construction, so whatever an earlier step placed
        // there becomes the data.
        AddPlayToyWithDataCommand<T, TData> cmd = new AddPlayToyWithDataCommand<T, TData>(Facade, NewPlayToyName, Facade.PlayToysManager.ActivePlayList, Holder.Toy,
            string.Format(Strings.Add_0_Action, NewPlayToyName));
        cmd.Run().Wait();
        // NewPlayToy stays null until this step has begun and the command has finished.
        NewPlayToy = cmd.NewToy;
    }
}
