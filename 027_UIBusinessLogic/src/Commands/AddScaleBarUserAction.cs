/*
 * Menu action that runs AddScaleBarCommand and subscribes to instrument existence in the facade.
 * Outside unit tests, holding Control passes the selected cubbies under the data node as the scale
 * bar's inputs. Otherwise null is passed, and the command adds a play measurement target instead.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.Interface;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
	public class AddScaleBarUserAction : SubscribingUserAction
	{
		public AddScaleBarUserAction(IFacade facade) : base(facade) { }

		protected override Subscriptions Subscription => Subscriptions.InstrumentExistenceInFacade;

		protected async override Task OnExecute()
		{
			List<Cubby> copyFrom = null;
			if(!Globals.InUnitTest && IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Control))
			{
				// Keeps only selected view models that descend from the data node, so selections
				// elsewhere are ignored. The collection expression builds a List<Cubby>.
				copyFrom = [.. Facade.SelectionManager.SelectedCubbyViewModels.Where(cvm => cvm.IsDescendentOf(Facade.DataNode)).Select(cvm => cvm.Cubby)];
			}

			await new AddScaleBarCommand(Facade, copyFrom).Run();
		}

		public override string MenuTitle
		{
			get { return CommandStrings.Add_Scale_Bar; }
		}

		public override string IconResource
		{
			get { return "ScaleBarIcon"; }
		}

		public override string Tooltip
		{
			get { return TooltipStrings.Add_Scale_Bar_Tooltip; }
		}
	}
}
