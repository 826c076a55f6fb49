/*
 * Fills the facade's current building with generated test data and requests a dirt sweep. It is
 * always executable, and Undo does nothing, so the data stays.
 */
using System;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
	public class CreateTestBuildingCommand : CommandBase
	{
		public override Exception CanExecuteException
		{
			get { return null; }
		}
		public CreateTestBuildingCommand(IFacade facade) : base(facade)
		{
		}

		public override void Do(System.Threading.CancellationToken cancelToken = default)
		{
			var building = Facade.Building;
			MetrologyBuildingTestDataBuilder.BuildTestBuildingAndSweep(building);
			RequestDirtSweep();
		}

		public override void Undo()
		{
		}

		public override string Description { get ; set ; }
	}
}
