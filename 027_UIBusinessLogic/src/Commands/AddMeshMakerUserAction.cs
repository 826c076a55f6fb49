/*
 * Creates a mesh maker either at once or through a guided prompt, chosen by whether Control is
 * held when the action runs. Both paths use one CreateMeshCommand. It gets the next unique feature
 * name when the name control is enabled and null otherwise. The fast path runs the command on the
 * current selection and then shows the new toy's properties. The prompt path adds the toy, shows
 * its properties and lets the user fill its input bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.Settings;
using UI.Localization;
using UI.Interfaces.Prompting;


namespace UI.BusinessLogic.Commands
{
	 public class AddMeshMakerUserAction : UserAction
	{
		public AddMeshMakerUserAction(IFacade facade) : base(facade)
		{

		}

		public override string MenuTitle
		{
			get { return CommandStrings.Create_Mesh; }
		}

		public override string IconResource
		{
			get { return "MeshIcon"; }
		}

		public override string Tooltip
		{
			get { return TooltipStrings.CreateMeshTooltip; }
		}

		public override string InputGestureText
		{
			get { return "Shift+M"; }
		}

		protected override async Task OnExecute()
		{
			var measurementManager = Facade.ProjectionPlaneSelector.DataContext;

			// Under unit tests the fast path is never taken, so the keyboard helper is not
			// resolved there.
			var fastModeEnabled = !Globals.InUnitTest && Injection.IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Control);

			List<Cubby> selectedCubbies = null;

			if (fastModeEnabled)
			{
				// Only selected view models that descend from the data node are passed, as their
				// cubbies.
				selectedCubbies =
					Facade.SelectionManager.SelectedCubbyViewModels
						.Where(cvm => cvm.IsDescendentOf(Facade.DataNode))
						.Select(cvm => cvm.Cubby)
						.ToList();
			}

			// In the prompt path selectedCubbies stays null.
			var cmd = new CreateMeshCommand(
				Facade,
				measurementManager.NextFeatureNameControlIsEnabled ? measurementManager.GetNextUniqueFeatureName() : null,
				selectedCubbies);

			if (fastModeEnabled)
			{
				await cmd.Run();
				// The properties panel is opened when none exists, because the callback below
				// loads items into it.
				if (Facade.PropertyPanelViewModel == null)
					Injector.GetInstance<IWorkspaceManager>().OpenPanel(PaneType.Properties);
				
				// The panel is filled through a callback that runs once the new toy has a view
				// model.
				Facade.ViewModelManager.OnToyWrapped(cmd.NewToy, vm => { Facade.PropertyPanelViewModel.LoadItems(new List<IToyViewModel> { vm }); });
				
			}
			else
			{

				var meshMakerHolder = new ToyHolder<MeshMaker>();

				var steps = new List<IPromptStep>
				{
					new AddToyStep<MeshMaker>(Facade, () => cmd, meshMakerHolder),
					new ShowToyPropertiesStep(Facade, () => meshMakerHolder.Toy.Yield()),
					new AddToMeshMakerInputBucketStep(Facade, () => new List<Toy>{ meshMakerHolder.Toy.GetInputBucket() } )
				};

				Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => MenuTitle));
			}
		}
	}
}
