/*
 * Creates callouts for metrology building toys, placing them in a callout folder and anchoring
 * each one at a world-space point. Do first drops every provider whose view model is not an
 * ICalloutProvider. If none remain, it turns off undo and stops. If no folder was supplied, it
 * creates a group under the building's data node as a nested command and stores it in CalloutNode,
 * so later reads see the folder that was used. After adding the callouts, it waits for the
 * building change queue, hands the new view models to the graphic settings, and registers the new
 * cubbies for undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class AddCalloutCommand : CommandWithToyResult<CalloutToy>
	{
		public override Exception CanExecuteException => null;
		public List<Toy> CalloutProviders { get; }
		public Node CalloutNode { get; set; }
		public GraphicSettings GraphicSettings { get; }
		/// <summary>
		/// Position to anchor callout. In world space in mm.
		/// </summary>
		public NVector3 AnchorPointInWorld { get; }
		public override string Description { get; set; } = Strings.Create_Callouts;

		public AddCalloutCommand(IFacade facade, IEnumerable<Toy> calloutProviders, GraphicSettings gfxSettings, NVector3 anchorPointInWorld, Node calloutFolder = null) : base(facade)
		{
			CalloutProviders = calloutProviders.ToList();
			CalloutNode = calloutFolder;
			GraphicSettings = gfxSettings;
			AnchorPointInWorld = anchorPointInWorld;
		}

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			// The loop walks backwards so that RemoveAt does not shift the indexes it has yet to
			// visit; removing index 2 of four items leaves indexes 0 and 1 where they were.
			for (int i = CalloutProviders.Count - 1; i >= 0; i--)
			{
				Toy t = CalloutProviders[i];
				if (!(Facade.ViewModelManager.ViewModelForToy(t) is ICalloutProvider))
				{
					CalloutProviders.RemoveAt(i);
				}
			}

			if (!CalloutProviders.Any())
			{
				// Nothing has been created yet, so the command is marked as not undoable and
				// returns without making a folder.
				CanUndo = false;
				return;
			}

			if (CalloutNode == null)
			{
				var createNodeCommand = new CreateGroupCommand(Facade, Building.DataNode, null, -1, Strings.Callouts);
				DoNestedCommand(createNodeCommand, cancelToken);
				CalloutNode = createNodeCommand.NewToy;
			}

			var calloutCubbies = new List<Cubby>();
			var calloutViewModels = new List<CalloutToyViewModelBase>();
			// Only MetrologyBuildingToy providers get a callout; other toys that passed the
			// ICalloutProvider filter above are skipped here.
			foreach (MetrologyBuildingToy toy in CalloutProviders.OfType<MetrologyBuildingToy>())
			{
				var newCallout = Building.AddCallout(CalloutNode, toy.Name + " " + Strings.Callout, toy);
				calloutCubbies.Add(newCallout);
				// This waits until the new callout's data has a view model, then casts it to
				// PointReducibleCalloutViewModel; any other view model type throws an
				// InvalidCastException here.
				var calloutVm = (PointReducibleCalloutViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(newCallout.Data);
				calloutViewModels.Add(calloutVm);
				// Callout created within a graphics pane should set this.
				calloutVm.CustomAnchorPosition = AnchorPointInWorld;
			}

			Facade.WaitForBuildingChangeQueueToCatchUp();
			//wait for component viewmodels to be created so we can add them to the graphicsViewmodel
			GraphicSettings?.AddCallouts(calloutViewModels);

			// All new callout cubbies are registered for undo in one call, after the graphic
			// settings already hold their view models.
			AddToUndo(calloutCubbies, cancelToken);
		}
	}
}
