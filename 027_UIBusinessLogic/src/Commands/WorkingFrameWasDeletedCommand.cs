using System;
using GARSALIA.Data.Metrology;
using System.Linq;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	/// <summary>
	/// PURPOSE: Handle cleanup when a working frame gets deleted
	/// </summary>
	public class WorkingFrameWasDeletedCommand : CommandBase
	{
		public override System.Exception CanExecuteException
		{
			get { return null; }
		}

		public FrameToy DeletedWorkingFrame { get; }

		public override string Description { get; set; } = Strings.Set_Working_Frame;

		private SetWorkingFrameCommand _setWorkingFrameCmd;
		
		public WorkingFrameWasDeletedCommand(IFacade facade, System.Collections.Generic.IEnumerable<Toy> toysToDelete) : base(facade)
		{
			// Null unless the active working frame is among the toys being deleted, which makes Do
			// a no-op. The cast assumes the working frame is a FrameToy whenever it matches.
			DeletedWorkingFrame = (FrameToy)toysToDelete.FirstOrDefault(t => t == facade.Building.Converter.WorkingFrameToy);
		}

		public override void Do(System.Threading.CancellationToken cancelToken = new())
		{
			//The Working Frame is always either the Building or a FrameToy
			//We only care about when a Frame gets deleted. If the Building gets deleted the app has bigger problems than this!
			if (DeletedWorkingFrame == null)
				return;
			
			//Set the working frame to another FrameToy in the building
			var worldFrameToy = Facade.Building.DataNode.GetDescendentToysOfType<WorldFrameToy>().First();
			var worldFrameName = worldFrameToy.Name;
			var message = string.Format(CommandStrings.ActiveFrameDeleted, worldFrameName);
			var showToastPayload = new ShowToastPayload(Strings.Invalid_Active_Frame, message, ToastSeverity.Warning);
			showToastPayload.ToastDuration = TimeSpan.FromSeconds(5);
			GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(showToastPayload);
			
			// Falls back to the world frame and warns the user with a five second toast before
			// switching.
			_setWorkingFrameCmd = new SetWorkingFrameCommand(Facade, worldFrameToy)
			{
				//The old working frame has already been marked as dead. When backing this out, we don't want the new value
				//to be applied to it.
				BlockSweeps = true
			};
			DoNestedCommand(_setWorkingFrameCmd, cancelToken);
		}

		public override void Undo()
		{
			// Null when Do returned early, so there is nothing to undo.
			_setWorkingFrameCmd?.Undo();
		}
	}
}
