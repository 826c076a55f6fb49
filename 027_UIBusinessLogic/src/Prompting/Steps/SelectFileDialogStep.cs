/*
 * On begin, gets a save-file service from the supplied factory and hands it to the callback only
 * when its previous dialog result is true; otherwise the step does nothing. Copies share both
 * delegates, so the factory is called again on each begin.
 */
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Injection.Services.Interfaces;
using System;

namespace UI.BusinessLogic.Prompting.Steps;

public class SelectFileDialogStep : PromptStepBase
{
	private readonly Func<ISaveFileService> _getSaveFileService;
	private readonly Action<ISaveFileService> _onFileSelected;

	public SelectFileDialogStep(IFacade facade, Func<ISaveFileService> getSaveFileService, Action<ISaveFileService> onFileSelected)
		: base(facade)
	{
		_getSaveFileService = getSaveFileService;
		_onFileSelected = onFileSelected;
	}

	protected override IPromptStep OnMakeCopy() => new SelectFileDialogStep(Facade, _getSaveFileService, _onFileSelected);

	protected override void OnBegin()
	{
		var dlg = _getSaveFileService();
		if (!dlg.PreviousShowDialogResult)
		{
			return;
		}

		_onFileSelected(dlg);
	}
}
