using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Adds a play toy like AddPlayToyCommand and puts the given toy into its Data slot; undo
    /// removes the play toy together with its data.
    /// </summary>
    public class AddPlayToyWithDataCommand<T, TData> : AddPlayToyCommand<T>
        where T : PlayToyWithData<TData>, new()
        where TData : MetrologyBuildingToy
    {
        public AddPlayToyWithDataCommand(IFacade facade, string newName, Toy parent, TData data, string undoDescription = null, int index = -1, bool checkNameUniqueness = true)
            : base(facade, newName, parent, undoDescription, index, checkNameUniqueness)
        {
            Data = data;
        }

        /// <summary>
        /// The toy the new play toy refers to.
        /// </summary>
        public TData Data { get; }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            base.Do(cancelToken);
            if (NewToy == null) return;

            NewToy.SetData(Data);
            PostChangesToToy(NewToy);
        }
    }
}
