/*
 * Debugging aid that walks the child hierarchy twice: once from the first holder of the root's
 * toy, and once from the first cubby view model. The results are discarded. It then breaks into an
 * attached debugger. It changes no building data, and Undo does nothing.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
	public class BreakpointAccessCommand : CommandBase
	{
		public override Exception CanExecuteException
		{
			get { return null; }
		}
		public BreakpointAccessCommand(IFacade facade) : base(facade)
		{
		}

		public override void Do(System.Threading.CancellationToken cancelToken = default)
		{
			var toy = Facade.Building.Root.GetToy();
			toy.GetFirstHolderOfMe().GetChildrenHierarchy(0);

			Facade.ViewModelManager.AllCubbyViewModels().First().GetChildrenHierarchyFromCubbyVm(0);
				// Breaks only when a debugger is attached, so a normal run just returns.
				if (Debugger.IsAttached)
				{
					Debugger.Break();		//To see the ouptut from Trace.WriteLine
				}

		}

		public override void Undo()
		{
		}

		public override string Description { get ; set ; }
	}
}
