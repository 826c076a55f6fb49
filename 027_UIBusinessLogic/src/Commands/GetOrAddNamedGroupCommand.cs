/*
 * Gathers the building's top-level alignments, instruments or watch windows into a group node
 * named after the chosen kind, placed in the holder of the building data node. Do turns
 * GroupedNode into a name via its localization key and stops if that is blank or if there are not
 * at least two toys of the kind. It then reuses an existing group with that name or, when two or
 * more cubbies are to be grouped, creates one. A nested MoveCommand moves the cubbies into
 * ResultNode. Redo also expands the group's cubby in the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using static UI.BusinessLogic.Commands.CreateGroupCommand;

namespace UI.BusinessLogic.Commands
{
	public class GetOrAddNamedGroupCommand : CommandWithCubbyResultsBase
	{

		public override Exception CanExecuteException => null;

		public GroupNodeName GroupedNode { get; set; }

		public Cubby ParentCubby { get; set; }

		public Node ResultNode { get; set; }

		public override string Description { get; set; }

		public GetOrAddNamedGroupCommand(IFacade facade, GroupNodeName groupNode) : base(facade)
		{
			ParentCubby = facade.Building.DataNode.GetFirstHolderOfMe();
			GroupedNode = groupNode;
		}

		public override void Do(CancellationToken cancelToken = default)
		{
			string groupName = EnumHelper.GetLocalizationKey(GroupedNode);

			if (string.IsNullOrWhiteSpace(groupName))
			{
				// Unknown group selected
				return;
			}

			// Counts descendants of the kind at any depth, while GetCubbiesToGroup takes only
			// direct children of the data node.
			if (!DoAnythingAtAll()) return;

			var cubbiesToGroup = GetCubbiesToGroup();

			// An existing group with this name is reused whatever the number of cubbies to move.
			if (DoesGroupNodeAlreadyExist(ParentCubby, groupName, out var existingGroupNode))
			{
				// Reuse existing node
				ResultNode = existingGroupNode;
			}
			else if (cubbiesToGroup.Count >= 2)
			{
				// Only create new node if we have something to group!
				ResultNode = CreateGroupCommand.GetOrCreateGroupNode(Facade, ParentCubby, groupName, DoNestedCommand);
			}

			var moveCommand = new MoveCommand(Facade, cubbiesToGroup, ResultNode);
			DoNestedCommand(moveCommand, cancelToken);

			RequestDirtSweep();
		}

		public override void Redo()
		{
			base.Redo();
			if (ResultNode is not null)
			{
				// Expands the cubby that holds the group node so the regrouped items are visible
				// after redo.
				Facade.ViewModelManager.OnCubbyWrapped(ResultNode.GetFirstHolderOfMe(), cubby => cubby.IsExpanded = true);
			}
		}

		private List<Cubby> GetCubbiesToGroup()
		{
			// Maps each direct child toy of the chosen kind to its first holder cubby; any other
			// GroupNodeName value throws.
			return GroupedNode switch
			{
				GroupNodeName.Alignments => Facade.Building.DataNode.GetDirectChildToys().OfType<Alignment>().Select(a => a.GetToy().GetFirstHolderOfMe()).ToList(),
				GroupNodeName.Instruments => Facade.Building.DataNode.GetDirectChildToys().OfType<GARSALIA.Data.Metrology.Instrument>().Select(a => a.GetToy().GetFirstHolderOfMe()).ToList(),
				GroupNodeName.WatchWindows => Facade.Building.DataNode.GetDirectChildToys().OfType<WatchWindowToy>().Select(a => a.GetToy().GetFirstHolderOfMe()).ToList(),
				_ => throw new ArgumentOutOfRangeException()
			};
		}

		private bool DoAnythingAtAll()
		{
			// True only for more than one toy of the kind; with a single instrument, for example,
			// Do ends without grouping.
			return GroupedNode switch
			{
				GroupNodeName.Alignments => Facade.Building.DataNode.GetDescendentToysOfType<Alignment>().Count() > 1,
				GroupNodeName.Instruments => Facade.Building.DataNode.GetDescendentToysOfType<GARSALIA.Data.Metrology.Instrument>().Count() > 1,
				GroupNodeName.WatchWindows => Facade.Building.DataNode.GetDescendentToysOfType<WatchWindowToy>().Count() > 1,
				_ => throw new ArgumentOutOfRangeException()
			};
		}
	}
}
