/*
 * Creates one regional-value callout per parent toy and places each at the matching target point
 * inside a callout folder. Each addition is recorded for undo. Do first checks that every parent
 * implements IRegionalValues and that the parents and points pair up one-to-one. If no folder
 * override was supplied, it then creates a "Callouts" group under the building's data node through
 * a nested command. The view model of each new callout is awaited, so the whole batch can be
 * handed to the graphic settings before a dirt sweep is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class AddRegionalCalloutCommand : CommandWithToyResult<CalloutRegionalValueToy>
	{
		public AddRegionalCalloutCommand(IFacade facade,
			List<MetrologyBuildingToy> parents,
			List<NVector3> targetPoints,
			GraphicSettings graphicSettings,
			Node calloutFolderOverride = null) : base(facade)
		{
			Parents = parents;
			TargetPoints = targetPoints;
			GraphicSettings = graphicSettings;
			CalloutFolder = calloutFolderOverride;
		}

		public override Exception CanExecuteException { get { return null; } }
		public List<MetrologyBuildingToy> Parents { get; set; }
		public List<NVector3> TargetPoints { get; set; }
		public GraphicSettings GraphicSettings { get; set; }
		public Node CalloutFolder { get; set; }

		public override void Do(CancellationToken cancelToken = default(CancellationToken))
		{
			// Parents and TargetPoints are paired by index, so both lists must have the same
			// count. For example, 3 parents with 2 points fail here before anything is added.
			if (!Parents.All(parent => parent is IRegionalValues) || Parents.Count != TargetPoints.Count)
			{
				throw new CommandFailureException(CommandStrings.Invalid_Inputs_);
			}

			// The group created here is stored back into CalloutFolder, so a later call to Do on
			// this instance reuses it instead of making another group.
			if (CalloutFolder == null)
			{
				var createGroupCommand = new CreateGroupCommand(this.Facade, this.Building.DataNode,
					groupName: Strings.Callouts ?? "",
					source: UI.Interfaces.Prompting.SelectionSource.UserInput);
				DoNestedCommand(createGroupCommand, cancelToken);
				CalloutFolder = createGroupCommand.NewToy;
			}

			List<CalloutToyViewModelBase> newVmsToSelect = new List<CalloutToyViewModelBase>();
			for (var ii = 0; ii < Parents.Count; ii++)
			{
				var parent = Parents[ii];
				var pt = TargetPoints[ii];

				CalloutRegionalValueToy callout = new CalloutRegionalValueToy();
				// A callout is marked as created in sample when the SPC control node is not
				// active.
				callout.CreatedInSample = !Facade.SPCManager.ControlNodeIsActive;
				callout.SetData(parent);
				callout.LocationPoint = pt;

				// The name is the parent's name followed by the localized regional-callout label.
				var calloutCubby = Building.AddToy(CalloutFolder, parent.Name + " " + CommandStrings.Regional_Callout, callout)!;
				AddToUndo(calloutCubby, cancelToken);

				// Blocks until the view model manager has wrapped the new toy; the cast expects a
				// CalloutToyViewModelBase.
				var calloutViewModel = Facade.ViewModelManager.WaitForToyToBeWrapped(callout);
				newVmsToSelect.Add((CalloutToyViewModelBase)calloutViewModel);
			}

			// With no graphic settings, the callouts still exist in the data but are not passed on
			// for display.
			this.GraphicSettings?.AddCallouts(newVmsToSelect);
			RequestDirtSweep();
		}

		public override string Description
		{
			get { return CommandStrings.Create_Regional_Callouts; }
			set { }
		}
	}
}
