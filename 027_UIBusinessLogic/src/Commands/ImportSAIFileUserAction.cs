/*
 * Offers project file import from the menu, running one ImportSAIFileCommand per path on a
 * thread-pool task, one file after another.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class ImportSAIFileUserAction : ImportUserActionBase
	{
		public ImportSAIFileUserAction(IFacade facade, IEnumerable<string> filePaths, Cubby parentContext) : base(facade, filePaths, parentContext)
		{
		}

		protected override string FilterString => $"{Strings.All_Files} (*.*)|*.*|sai (*.sai)|*.sai";

		protected override async Task ImportFiles(IEnumerable<string> filePaths)
		{
			foreach (var file in filePaths)
			{
				await Task.Run(async () =>
				{
					var cmd = new ImportSAIFileCommand(Facade, file, _parentContext);
					await cmd.Run();
					// Passes the command's Result to Finish after the run, so each file's load
					// result is handled before the next file starts.
					await OpenFileUserActionBase.Finish(cmd.Result, file);
				});
			}
		}

		public override string MenuTitle => Strings.Import + "...";
		public override string IconResource => "ImportFileIcon";
		public override int Priority => 910;
	}
}
