/*
 * Offers PSL import from the menu, running one ImportPSLFileCommand per chosen path on a
 * thread-pool task, and awaiting each before the next starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Import;
using UI.Interfaces.Data;
using UI.Localization;
using FileInfo = System.IO.FileInfo;

namespace UI.BusinessLogic.Commands
{
	public class ImportPSLFileUserAction : ImportUserActionBase
	{
		public ImportPSLFileUserAction(IFacade facade, IEnumerable<string> filePaths, Cubby parentContext) : base(facade, filePaths, parentContext)
		{
		}

		/// <summary>
		/// The file dialog filter lists all files first, then PSL files.
		/// </summary>
		protected override string FilterString => $"{UI.Localization.Strings.All_Files} (*.*)|*.*|PSL (*.psl)|*.psl";

		protected override async Task ImportFiles(IEnumerable<string> filePaths)
		{
			foreach (var file in filePaths)
			{
				await Task.Run(async () =>
				{
					// The path is set by initializer because the constructor takes only the facade
					// and parent.
					await new ImportPSLFileCommand(Facade, _parentContext) { FilePath = file }.Run();
				});
			}
		}

		public override string MenuTitle => UI.Localization.Strings.Import + "...";
		public override string IconResource => "ImportFileIcon";
		public override int Priority => 910;
	}
}
