/*
 * Before a delete, removes from the datum mediator each datum toy being deleted whose first
 * holding cubby is also being deleted, and records it for Undo. It counts the cubbies that use
 * such a datum and are not themselves inside the deletion. It aborts if any cubby on such a path
 * holds a locked toy, and then shows a toast with the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class RemovingDatumsReferencedGeoms : CommandBase
	{
		public override Exception CanExecuteException
		{
			get { return null; }
		}
		public RemovingDatumsReferencedGeoms(IFacade facade, List<Cubby> cubbiesToDelete, List<Toy> toysToBeDeleted):base(facade)
		{
			_cubbiesToDelete = cubbiesToDelete;
			_toysToBeDeleted = toysToBeDeleted;
		}

		private readonly List<Cubby> _cubbiesToDelete;
		private readonly List<Toy> _toysToBeDeleted;
		/// <summary>
		/// Records each datum taken from the mediator so Undo can add it back.
		/// </summary>
		private List<ICanBeDatum> _datumsRemovedFromMediator = new List<ICanBeDatum>();
		public override void Do(CancellationToken cancelToken = default)
		{
			int datumsTotallyRemoved = 0;
			foreach (var toyToDelete in _toysToBeDeleted.OfType<ICanBeDatum>())
			{
				//Only do it for toys
				var toyDatum = toyToDelete as Toy;
				if (toyDatum == null)
					continue;
				//AND only if one of the toy's cubbies where it's being used as a datum is about to be deleted
				if (_cubbiesToDelete.Contains(toyDatum.GetFirstHolderOfMe()))
				{
					Facade.WrappedDatumsMediator.RemoveAvailableDatum(toyToDelete);
					_datumsRemovedFromMediator.Add(toyToDelete);
					var datumCubbies = SetDatumLabelCommand.GetCubbiesWhereThisThingIsADatum(toyDatum);
					foreach (var cubby in datumCubbies)
					{
						var pathAsList = cubby.Parent.GetPathAsCubbies();
						var intersection = _cubbiesToDelete.Intersect(pathAsList);
						// Only cubbies whose parent path avoids every deleted cubby survive the
						// delete, so only they lose a datum reference.
						if (!intersection.Any())
						{
							foreach (var pathCubby in pathAsList)
							{
								if (pathCubby.GetToy().Locked)
								{
									// Undo runs before Clear, so every datum removed so far,
									// including the current one, goes back to the mediator before
									// the throw.
									Undo();
									_datumsRemovedFromMediator.Clear();
									throw new CommandFailureException(string.Format(Strings.DeletingDatumInLockedObject__0__Prevented, pathCubby.GetToy()));
								}
							}
							datumsTotallyRemoved++;
						}
					}
				}
			}
			if (datumsTotallyRemoved > 0)
				SetDatumLabelCommand.ShowDatumLabelDeletionToast(datumsTotallyRemoved);
		}

		public override void Undo()
		{
			// Adds the recorded datums back in removal order.
			_datumsRemovedFromMediator.ForEach(datum => Facade.WrappedDatumsMediator.AddOrSetAvailableDatum(datum));
		}

		public override string Description { get; set; }
	}
}
