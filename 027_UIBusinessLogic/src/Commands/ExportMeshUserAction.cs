/*
 * Menu action that exports every mesh in the context to STL files. It asks for a save path for
 * each mesh in turn and runs an ExportMeshCommand for each confirmed path.
 */
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ExportMeshUserAction : UserAction
    {
        public ExportMeshUserAction(IFacade facade) : base(facade)
        {
        }

        protected override bool CanExecute()
        {
            // Any non-mesh toy in the context disables the action. An empty context passes,
            // because All is true on an empty sequence.
            if (!ContextToys.All(t => t is MeshToy))
            {
                return false;
            }

            return true;
        }

        protected override async Task OnExecute()
        {
            // Each export is awaited before the next dialog opens, so the save dialogs appear one
            // at a time.
            foreach (var meshToy in ContextToys.OfType<MeshToy>())
            {
                await ExportMesh(Facade, meshToy);
            }
        }

        private static async Task ExportMesh(IFacade facade, MeshToy meshToy)
        {
            var ofd = Injector.GetInstance<ISaveFileService>();
            ofd.DefaultExt = "STL"; // Default file extension
            ofd.Filter = "STL (*.STL)|*.STL"; // Filter files by extension
            // The dialog suggests the mesh's name plus .STL, and the overwrite prompt guards
            // existing files.
            ofd.FileName = meshToy.Name + ".STL";
            ofd.OverwritePrompt = true;

            // Cancelling the dialog skips only this mesh; the loop moves on to the next one.
            if (ofd.ShowDialog() == true)
            {
                var filepath = ofd.FileName;
                var cmd = new ExportMeshCommand(facade, meshToy, filepath);
                await cmd.Run();
            }
        }

        protected override bool IsSupportedInSpcSampleContext => true;
        public override string MenuTitle => CommandStrings.Export_to_STL_MenuItem;

        public override string IconResource
        {
            get => "MeshIcon";
        }
    }
}
