/*
 * A prompt step that, when begun, replaces an existing play toy's data with the toy currently in
 * the holder, through an update command.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class ReplacePlayToyDataStep<T, TData> : PromptStepBase where T : PlayToyWithData<TData> where TData : MetrologyBuildingToy
{
    public ToyHolder<TData> Holder { get; }

    public T PlayToyToUpdate { get; }

    public ReplacePlayToyDataStep(IFacade facade, T playToyToUpdate, ToyHolder<TData> holder)
        : base(facade)
    {
        Holder = holder;
        PlayToyToUpdate = playToyToUpdate;
    }

    protected override IPromptStep OnMakeCopy()
    {
        // The copy targets the same play toy and holder.
        return new ReplacePlayToyDataStep<T, TData>(Facade, PlayToyToUpdate, Holder);
    }

    protected override void OnBegin()
    {
        // The holder is read at begin time, so an earlier step can fill it. If it is still null,
        // no command runs and the play toy keeps its current data.
        if (Holder.Toy == null)
            return;

        UpdatePlayToyDataCommand<T, TData> cmd = new UpdatePlayToyDataCommand<T, TData>(Facade, PlayToyToUpdate, Holder.Toy);
        cmd.Run().Wait();
    }
}
