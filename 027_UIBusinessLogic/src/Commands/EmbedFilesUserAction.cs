/*
 * Menu action that asks the user for one or more files and embeds them through an
 * EmbedFilesCommand under the Parent cubby.
 */
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Injection.Services.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class EmbedFilesUserAction : UserAction
    {
        protected override async Task OnExecute()
        {
            var ofd = Injector.GetInstance<IOpenFileService>();
            ofd.Title = CommandStrings.Embed_Files;
            ofd.Multiselect = true;
            ofd.RestoreDirectory = true;
            // Closing or cancelling the dialog returns something other than true, and then no
            // command runs.
            if (ofd.ShowDialog() == true)
            {
                var cmd = new EmbedFilesCommand(Facade, ofd.FileNames.ToList(), Parent);
                await cmd.Run();
            }
        }

        public override string MenuTitle => CommandStrings.Embed_Files;
        public Cubby Parent { get; set; }
    }
}
