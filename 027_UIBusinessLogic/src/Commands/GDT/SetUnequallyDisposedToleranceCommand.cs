/*
 * Writes a nullable outer-tolerance value onto a set of GDT check toys through an IPropFieldEx
 * accessor, and can undo the change. Do reads and records each toy's current value before writing
 * the new one, Undo writes the recorded values back, and both then call UpdateGDTBucket. Two
 * factory methods build the command. One sets a starting value only on toys that have none; the
 * other clears the value on every toy. Undo relies on a prior Do, since the list it replays is
 * created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.GDT
{
	public class SetUnequallyDisposedToleranceCommand : GDTCommandBase
	{
		// The input checks will remain the same throughout the life of the command, so we can reference it here instead of have to keep track of it in every Undo/Do pass
		private readonly List<(GDTCheckBasicTolToy gdtCheckTolToy, double? newValue)> _checkToysWithNewValues;
		/// <summary>
		/// The same accessor is used to read and write every toy, and its values are cast to
		/// double?.
		/// </summary>
		private readonly IPropFieldEx _getMemberInfo;

		// This value can change as we run Do and Undo, so it's not readonly.
		private List<(GDTCheckBasicTolToy gdtCheckTolToy, double? previousValue)> _previousValues;

		public SetUnequallyDisposedToleranceCommand(IFacade facade, List<(GDTCheckBasicTolToy gdtCheckTolToy, double? newValue)> checkToysWithNewValues,
													IPropFieldEx getMemberInfo) : base(facade, new List<GDTCheckToy>(checkToysWithNewValues.Select(c => c.gdtCheckTolToy)))
		{
			_checkToysWithNewValues = checkToysWithNewValues;
			_getMemberInfo = getMemberInfo;
		}

		#region CommandBase Members

		public override void Do(CancellationToken cancelToken = default)
		{
			if (CanExecuteException != null)
			{
				throw CanExecuteException;
			}

			// A fresh list on each Do means a redo after an undo captures the values current at
			// that moment, not stale ones from an earlier pass.
			_previousValues = new List<(GDTCheckBasicTolToy gdtCheckTolToy, double? previousValue)>();
			foreach (var pair in _checkToysWithNewValues)
			{
				var previous = ((double?)_getMemberInfo.GetValue(pair.gdtCheckTolToy));
				_previousValues.Add((pair.gdtCheckTolToy, previous));

				_getMemberInfo.SetValue(pair.gdtCheckTolToy, pair.newValue);
			}

			UpdateGDTBucket();
		}

		public override void Undo()
		{
			// Writes back exactly the pairs captured by the last Do, toy by toy in the same order.
			_previousValues.ForEach(p => { _getMemberInfo.SetValue(p.gdtCheckTolToy, p.previousValue); });

			UpdateGDTBucket();
		}

		public override string Description
		{
			get { return CommandStrings.Set_Outer_Tolerance; }
			set { }
		}

		#endregion CommandBase Members

		public static SetUnequallyDisposedToleranceCommand TurningOnUnequallyDisposed(IFacade facade, List<GDTCheckBasicTolToy> gdtTolToys,
																					  IPropFieldEx getMemberInfo, Func<GDTCheckBasicTolToy, ISetHighTolerance> getBaseTolerance)
		{
			var outerToleranceToys = new List<(GDTCheckBasicTolToy gdtCheckTolToy, double? newValue)>();
			foreach (var check in gdtTolToys)
			{
				var existingValue = ((double?)getMemberInfo.GetValue(check));
				// Toys that already hold a value are left out of the command entirely, so Do does
				// not touch them and Undo does not restore them.
				if (!existingValue.HasValue)
				{
					var baseTolerance = getBaseTolerance(check);
					// The starting value is half the base tolerance's upper limit; for example, an
					// Upper of 0.2 gives 0.1.
					var value = baseTolerance.Upper / 2;
					outerToleranceToys.Add((check, value));
				}
			}

			return new SetUnequallyDisposedToleranceCommand(facade, outerToleranceToys, getMemberInfo);
		}

		public static SetUnequallyDisposedToleranceCommand TurningOffUnequallyDisposed(IFacade facade, List<GDTCheckBasicTolToy> gdtTolToys, IPropFieldEx getMemberInfo)
		{
			// Every toy gets null, whether or not it had a value, and Do records each prior value
			// so Undo can put it back.
			return new SetUnequallyDisposedToleranceCommand(facade, gdtTolToys.Select(check => (check, (double?)null)).ToList(), getMemberInfo);
		}
	}
}
