/*
 * Loads a drawing template from disk. A file dialog filtered by the subclass's FileType and
 * DefaultExtension yields a serializer. LoadLayoutTemplateCommand then builds a new drawing from
 * it, and the drawing is opened in the editor.
 */
using System;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public abstract class LoadDrawingUserAction : UserAction
{
	protected LoadDrawingUserAction(IFacade facade) : base(facade)
	{
	}

	protected override async Task OnExecute()
	{
		bool usingInputFile;
		LayoutTemplateSerializer layoutTemplateSerializer = LayoutTemplateSerializer.LoadTemplateUsingDialog(out usingInputFile, FileType, DefaultExtension);
		// A null serializer ends the action without creating or opening anything.
		if (layoutTemplateSerializer != null)
		{
			LoadLayoutTemplateCommand templateCmd = new LoadLayoutTemplateCommand(Facade, layoutTemplateSerializer.DrawingVm, layoutTemplateSerializer.DrawingItems, Building.PurifyName(layoutTemplateSerializer.Name), null);
			// The command must finish before ShowEditor, because NewDrawingToy is read from it
			// afterwards.
			await templateCmd.Run();
			Injector.GetInstance<IDrawingManager>().ShowEditor(templateCmd.NewDrawingToy);
		}
	}

	protected abstract string FileType { get; }
	protected abstract string DefaultExtension { get; }
}
