/*
 * Fits the scan passes that feed each cloud to each other, and keeps every pass's previous
 * adjustment transform so the change can be swapped back. CanExecute gathers the input passes of
 * the given clouds and returns null when any cloud or pass is locked. CanExecuteException passes
 * that result to AreToysLockedException. Do first checks every cloud and records each pass's
 * current AdjustmentTransform in _passInfo, then runs FitPassesToEachOther per cloud, stores the
 * results and marks the passes dirty. Undo swaps the stored and current transforms, so calling it
 * twice returns to the fitted state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class FitScanPassesCommand : CommandBase
	{
		#region Static Methods

		/// <summary>
		/// Returns the union of every input pass of the clouds, or null if any cloud or collected
		/// pass is locked; the HashSet keeps a pass shared by two clouds once, and an empty list
		/// gives an empty set.
		/// </summary>
		public static HashSet<ScanPassToy> CanExecute(List<CloudWithInputs> clouds)
		{
			// If any input clouds are locked the command cannot execute
			if (clouds.Any(cld => cld.Locked)) return null;

			var scanPasses = new HashSet<ScanPassToy>();

			foreach (CloudWithInputs cld in clouds)
			{
				scanPasses.UnionWith(cld.GetInputScanPasses());
			}

			// If any scan passes are locked the command cannot execute
			if (!scanPasses.All(pass => !pass.Locked)) return null;

			return scanPasses;
		}

		#endregion // Static Methods

		#region Constructor

		/// <summary>
		/// Merges several commands into one using the first command's facade and tolerance and all
		/// clouds of all commands; the list must not be empty, and later tolerances are ignored.
		/// </summary>
		[CoalescingCostructor]
		// Overload to allow combination of multiple fit passes commands with the same tolerance
		public FitScanPassesCommand(List<FitScanPassesCommand> cmds) : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd.Clouds).ToList(), cmds[0].FitTolerance)
		{
		}

		public FitScanPassesCommand(UI.Interfaces.Data.IFacade facade, List<CloudWithInputs> clouds, double tolerance = 0.05) : base(facade)
		{
			// Each cloud becomes a key with a null result until Do runs; a cloud listed twice
			// makes ToDictionary throw.
			FitResults = clouds.ToDictionary(cld => cld, _ => (FitResults)null);
			_passInfo = new Dictionary<ScanPassToy, NScalingTransform>();
			FitTolerance = tolerance;
		}

		#endregion // Constructor

		#region Properties

		public List<CloudWithInputs> Clouds => FitResults.Keys.ToList();

		public override Exception CanExecuteException => AreToysLockedException(CanExecute(FitResults.Keys.ToList()));

		public double FitTolerance { get; }

		public Dictionary<CloudWithInputs, FitResults> FitResults { get; private set; }

		#endregion // Properties

		#region Command Delegates

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			foreach (CloudWithInputs cld in FitResults.Keys.ToList())
			{
				if (cld.Locked)
				{
					throw new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
				}
				// For scanlines this just returns the scanlines input, otherwise the cloud
				foreach (ScanPassToy pass in cld.GetInputScanPasses())
				{
					// A pass already recorded came from an earlier cloud; this check reports a
					// localized failure where Add would otherwise throw on the duplicate key.
					if (_passInfo.ContainsKey(pass))
					{
						throw new CommandFailureException(CommandStrings.PassAppearsInMultipleClouds);
					}
					if (pass.Locked)
					{
						throw new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
					}
					// Saves the pre-fit transform, which Undo swaps back in.
					_passInfo.Add(pass, pass.AdjustmentTransform);
				}
			}

			// If cloud has no input passes
			if (!_passInfo.Any())
			{
				// With no passes nothing is fitted, so there is nothing to undo.
				CanUndo = false;
				return;
			}

			// Perform the fits
			foreach (CloudWithInputs cld in FitResults.Keys.ToList())
			{
				// Replaces the null placeholder set in the constructor.
				FitResults clouldFitData = cld.FitPassesToEachOther(FitTolerance, cancelToken);
				FitResults[cld] = clouldFitData;
			}

			Building.ComputeEngine.MarkDirty(_passInfo.Keys.ToList());

			RequestDirtSweep();
		}

		public override void Undo()
		{
			var toysToUndo = _passInfo.Keys.ToList();
			foreach (ScanPassToy toy in toysToUndo)
			{
				(_passInfo[toy], toy.AdjustmentTransform) = (toy.AdjustmentTransform, _passInfo[toy]);
			}

			Building.ComputeEngine.MarkDirty(toysToUndo);

			RequestDirtSweep();
		}

		public override void Redo()
		{
			Undo();
		}

		public override string Description
		{
			get { return CommandStrings.Fit_Scan_Passes; }
			set { }
		}

		#endregion // Command Delegates

		#region Private Members

		/// <summary>
		/// Holds, for each pass, the transform not currently applied: the pre-fit one after Do or
		/// Redo, the fitted one after Undo.
		/// </summary>
		private readonly Dictionary<ScanPassToy, NScalingTransform> _passInfo;

		#endregion // Private Members
	}
}
