using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// A user action to Paste the contents of the Clipboard into the parent
    /// determined from the items in the context menu.
    /// </summary>
    public class PasteFromClipboardUserAction : UserAction
    {
        //Notice that we can use ContextCubbyViewModels rather than SelectedCubbyViewModels
        //Because the context is only used when the user right clicks, typically right before
        //they click "Paste"

        /// <param name="facade">The current facade</param>
        public PasteFromClipboardUserAction(IFacade facade) 
			: base(facade) { }

        protected override async Task OnExecute()
        {
            Toy newParentToy = await GetTrueParentToyFromSelection();
            // A null parent means the user dismissed the ambiguity prompt, so nothing is pasted.
            if (newParentToy == null) return;
            var cmd = new PasteFromClipboardCommand(Facade, newParentToy);
            await cmd.Run();
        }

        protected override bool CanExecute()
        {
            // Paste is offered only while the clipboard bucket holds data, whether it came from a
            // cut or a copy.
            return Facade.ClipboardBucket.HasData;
        }

        private async Task<Toy> GetTrueParentToyFromSelection()
        {
            // Items under the active play list are left out, so they never decide where the paste
            // lands.
            var cubbiesToMoveOrCopy =
                ContextCubbyViewModels
                .Where(cvm => !cvm.IsDescendentOf(Facade.ActivePlayList))
                .Select(cvm => cvm.Cubby)
                .ToList();

            int count = cubbiesToMoveOrCopy.Count;
            switch (count)
            {
                // With nothing usable in the context, the paste goes under the building's data
                // node.
                case 0:
                    return Facade.Building.DataNode.GetToy();

                // Several items share a parent only if every parent toy matches the first one by
                // reference; any mismatch falls back to the data node.
                case > 1:
                    var firstParent = cubbiesToMoveOrCopy[0].GetParent().GetToy();
                    return cubbiesToMoveOrCopy.All(cub => cub.GetParent().GetToy() == firstParent)
                        ? firstParent
                        : Facade.Building.DataNode.GetToy();

                // Exactly one item: its own toy is asked to resolve the real parent, which may
                // prompt the user.
                default:
                    return await PasteFromClipboardCommand
                        .GetTrueParentToy(cubbiesToMoveOrCopy, cubbiesToMoveOrCopy[0], Facade);
            }
        }

        public sealed override string MenuTitle => Strings.Paste;

        public override string InputGestureText => "Ctrl+V";
        public override string IconResource => "PasteIcon";
        public override int Priority => 130;
    }
}
