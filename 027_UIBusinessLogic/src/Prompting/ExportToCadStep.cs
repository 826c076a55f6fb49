/*
 * Asks for a save path and exports the held physical toys to a CAD file, then opens the folder
 * containing it. With an empty list no dialog appears, and a cancelled dialog exports nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class ExportToCadStep : PromptStepBase
{
	/// <summary>
	/// Shared by reference with copies and with whoever built the step, and read only when the step
	/// begins.
	/// </summary>
	private readonly List<PhysicalToy> _toyHolder;

	public ExportToCadStep(IFacade facade, List<PhysicalToy> toyHolder) : base(facade)
	{
		_toyHolder = toyHolder;
    }

	protected override IPromptStep OnMakeCopy()
	{
		return new ExportToCadStep(Facade, _toyHolder);
	}
	
	protected override void OnBegin()
	{
		if (_toyHolder.Any())
		{
			string saveTo = null;

			var saveFileDialog = IoC.GetInstance<ISaveFileService>();
			saveFileDialog.AddExtension = true;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.PromptTitle = PropertyStrings.ExportToCad;
			// The filter comes from the export command, so the offered extensions match the
			// formats it accepts.
			saveFileDialog.Filter = ExportToCADFileCommand.GetCADExportFilterStringForFileDialog();

			var dialogResult = saveFileDialog.ShowDialog();
			// GetValueOrDefault treats a null result the same as a cancel.
			if (dialogResult.GetValueOrDefault())
			{
				saveTo = saveFileDialog.FileName;
			}

			if (saveTo != null)
			{
				// Passes the current document's file name without its folder, the target path, the
				// toys as Toy, and the display units profile.
				var cmd = new ExportToCADFileCommand(
					Facade,
					Path.GetFileName(Facade.FilePathForDisplay),
					saveTo,
					_toyHolder.Cast<Toy>().ToList(),
					Facade.Building.Converter.DisplayFormatter.UnitsProfile);
				cmd.Run().Wait();
				SaveFileServiceHelpers.OpenFolderInExplorer(saveTo);
			}
		}
	}
}
