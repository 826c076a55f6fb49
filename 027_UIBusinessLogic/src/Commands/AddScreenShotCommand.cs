/*
 * Captures the main graphics view as an image and stores it as an ImageToy under the given toy, or
 * under the building data node. Before capturing, Do demands a sweep and waits for building
 * changes and refreshes. It then requests a scene update and waits for the graphics queue, so the
 * screenshot reflects the current state.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using System.Drawing;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using UI.Localization;
using GARSALIA.GraphicsPanes;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
	public class AddScreenShotCommand : CommandWithToyResult<ImageToy>
	{
		public override Exception CanExecuteException { get { return null; } }

		public AddScreenShotCommand(IFacade facade) : base(facade) { }

		public override string Description
		{
			get { return CommandStrings.Capture_Graphics_Image; }
			set { }
		}

		public Toy Toy { get; set; }
		public string Name { get; set; }
		public System.Drawing.Image PaneShot { get; set; }

		public override void Do(CancellationToken cancelToken = default(CancellationToken))
		{
			Facade.DemandSweep();

			Facade.WaitForBuildingChangeQueueToCatchUp();
			Facade.WaitForRefreshesToComplete();

			Facade.GraphicsPaneMgr.RequestSceneUpdate();
			Facade.GraphicsPaneMgr.WaitForQueueToCatchUp();


			// A PaneShot set beforehand is used as it is. In unit tests nothing is captured, so
			// the image can be null.
			if (!Globals.InUnitTest && PaneShot == null)
			{
				PaneShot = Facade.MainGraphicsViewModel.TakeScreenshot();
			}

			ImageToy shot = new ImageToy() { TheImage = PaneShot };
			// Without a Name, the localized screenshot label is used.
			var cubby = Building.AddToy(Toy ?? Building.DataNode, Name ?? CommandStrings.ScreenShot, shot)!;
			AddToUndo(cubby, cancelToken);

			RequestDirtSweep();
		}
	}
}
