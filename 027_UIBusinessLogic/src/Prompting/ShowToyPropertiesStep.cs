/*
 * A step that shows the properties of a set of toys when it begins. If PropertyPanelViewModel is
 * null, the Properties pane is opened through the workspace manager. Each toy then has its view
 * model awaited, toys without one are dropped, and the rest are loaded into the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Prompting;

public class ShowToyPropertiesStep : PromptStepBase
{
	protected readonly Func<IEnumerable<Toy>> toys;

	public ShowToyPropertiesStep(IFacade facade, Func<IEnumerable<Toy>> toys) : base(facade)
	{
		this.toys = toys;
	}
	protected override IPromptStep OnMakeCopy()
	{
		return new ShowToyPropertiesStep(Facade, toys);
	}

	protected override void OnBegin()
	{
		var resolvedToys = toys();
		if (Facade.PropertyPanelViewModel == null)
			ViewModels.Base.GarsaliaLightVmBase.Injector.GetInstance<IWorkspaceManager>().OpenPanel(PaneType.Properties);

		// The toy sequence is enumerated here, after the panel is opened; WaitForToyToBeWrapped
		// runs once per toy, and null results are skipped.
		var viewModels = resolvedToys.Select(toy => Facade.ViewModelManager.WaitForToyToBeWrapped(toy)).Where(vm => vm != null).ToList();

        Facade.PropertyPanelViewModel.LoadItems(viewModels);
	}
}
