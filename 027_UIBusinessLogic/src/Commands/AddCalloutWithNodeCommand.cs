/*
 * Always creates a new callout group under NodeParent, then fills it by running AddCalloutCommand
 * as a nested command with that group as its folder. Because that folder is not null,
 * AddCalloutCommand does not create a group of its own. NewNode exposes the created group once Do
 * has run.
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
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class AddCalloutWithNodeCommand : CommandWithToyResult<CalloutToy>
	{
		public override Exception CanExecuteException => null;
		public List<Toy> CalloutProviders { get; }
		public Cubby NodeParent { get; set; }
		public Node NewNode { get; set; }
		public GraphicSettings GraphicSettings { get; }
		/// <summary>
		/// Position to anchor callout. In world space in mm.
		/// </summary>
		public NVector3 AnchorPointInWorld { get; }
		public override string Description { get; set; } = Strings.Create_Callouts;

		public AddCalloutWithNodeCommand(IFacade facade, IEnumerable<Toy> calloutProviders, GraphicSettings gfxSettings, NVector3 anchorPointInWorld, Cubby nodeParent) : base(facade)
		{
			CalloutProviders = calloutProviders.ToList();
			NodeParent = nodeParent;
			GraphicSettings = gfxSettings;
			AnchorPointInWorld = anchorPointInWorld;
		}

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			// The group is created before any provider is checked, so it stays even when the
			// nested AddCalloutCommand filters out every provider.
			var createNodeCommand = new CreateGroupCommand(Facade, NodeParent, null, -1, Strings.Callouts);
			DoNestedCommand(createNodeCommand, cancelToken);
			NewNode = createNodeCommand.NewToy;

			// The same provider list, settings and anchor are forwarded unchanged; only the folder
			// comes from the step above.
			var cpc = new AddCalloutCommand(Facade, CalloutProviders, GraphicSettings, AnchorPointInWorld, createNodeCommand.NewToy);
			DoNestedCommand(cpc, cancelToken);
		}
	}
}
