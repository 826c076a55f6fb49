using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.CADAlignment;
using GARSALIA.CloudOperations;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
	/// <summary>
	/// Saved schema version 1. Readers of version 0 skip the four fit-statistics objects, so any
	/// new field must be written last and read behind a higher schema check.
	/// </summary>
	[Blur("AlignmentBestFit", 1)]
	public class AlignmentBestFit : AlignmentBehavior
	{
		private const double robustnessFactorMinimumForFits = 0.0001;

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			// The write order here must match the read order in the deserializing constructor
			// exactly: results, pairs, then X, Y, Z and magnitude statistics.
			s.Write(BestFitResults);
			s.WriteObjects(FitPairs);
			s.Write(LastFitStatsX);
			s.Write(LastFitStatsY);
			s.Write(LastFitStatsZ);
			s.Write(LastFitStatsMag);
		}

		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(AlignmentBestFit));

		public GarsaliaThreadSafeList<BestFitPairs> FitPairs = new GarsaliaThreadSafeList<BestFitPairs>();

		protected AlignmentBestFit(BlurSerializer s) : base(s)
		{
			BestFitResults = (ErrorSet)s.ReadObject();
			FitPairs = s.ReadGarsaliaThreadSafeObjectList<BestFitPairs>();
			// Data saved under schema 0 has no statistics, so the four LastFitStats properties
			// stay null after loading it.
			if (s.GetSavedSchema(this) > 0)
			{
				LastFitStatsX = (StatisticsDouble)s.ReadObject();
				LastFitStatsY = (StatisticsDouble)s.ReadObject();
				LastFitStatsZ = (StatisticsDouble)s.ReadObject();
				LastFitStatsMag = (StatisticsDouble)s.ReadObject();
			}
		}
		
		public override string DescriptiveName => Strings.Best_Fit_to_Points_Alignment;

		public AlignmentBestFit()
		{
			Settings = new AlignmentBestFitSettings();
		}
		
		public AlignmentBestFitSettings TypedSettings => (AlignmentBestFitSettings)Settings;

		public ErrorSet BestFitResults { get; set; }

		public StatisticsDouble LastFitStatsX { get; set; }
		public StatisticsDouble LastFitStatsY { get; set; }
		public StatisticsDouble LastFitStatsZ { get; set; }
		public StatisticsDouble LastFitStatsMag { get; set; }

		public override (NScalingTransform, Dictionary<Instrument, NTransform>, string) PerformAlignment(ComputeInformation computeInfo, Alignment align)
		{
			// Every run starts from empty pairs, residuals and statistics, so an early return
			// never leaves values from an earlier run looking current.
			FitPairs.Clear();
			this.errorVectors.Clear();
			LastFitStatsMag = null;
			LastFitStatsX = null;
			LastFitStatsY = null;
			LastFitStatsZ = null;

			var computeBuilding = (MetrologyBuilding)computeInfo.Building;
			align.EnsureCompleteSavedSnapshotIsPresent(computeBuilding);
			// With every axis locked there is nothing to solve for, so the run stops before any
			// snapshot or result is touched.
			if (!TypedSettings.AnyUnlockedDOFs)
				return (null, null, Strings.NoDOFsUnlocked);

			// we need to add the frame of reference to the settings of the nominat toys, so we can
			// use a different frame. we don't want to modify the DoF occupied by the nominal toys, so
			// we will make our own copy, with a different DoF for the transform
			FrameToy useFrame = TypedSettings.AnyLockedDOFs ? align.GetFrameOfReference() : null;
			// An identity frame maps every point to itself, so treating it as no frame skips the
			// neutral-frame mapping later on.
			if (useFrame?.Frame?.IsIdentity() == true)
				useFrame = null;			// using identity frame is no different from using none.

			// test for contribution by instruments.
			//  We  need to determine, as well, if any of the instrument is upstream of
			//  the alignment. if that's the case, we'll then use a different frame of reference
			//  that ignores the original  but uses the other instruments
			NTransform frameTransform = null;
			if (useFrame != null)
			{
				frameTransform = useFrame.Frame;
				HashSet<INTransform> useFrameContrib = useFrame.GetContributors();
				// we only care about instruments
				useFrameContrib.RemoveWhere(c => !(c is Instrument));
				var allInstruments = align.GetInstruments();
				// After the intersection only instruments that both feed the frame and belong to
				// this alignment remain.
				useFrameContrib.IntersectWith(allInstruments);	// so now we only care about the 
																// instruments that lie upstream,
																// whose positions we need to ignore
				if (useFrameContrib.Any())
				{
					FrameToy newFrame = new FrameToy();
					newFrame.SetFrame(new NTransform(frameTransform));	// so this will be the original frame
																		//  in clear sky.
					 
					// this next line is dangerous - only in place to simulate the saving that happens
					//   in the interactive part of the program
					align.SetFrameOfReference(computeBuilding, newFrame, false);


				}
			}

			var bfPoints = new BestFitPointsToPoints();
			var actualBucket = align.GetNominalInputBucket(); // because user enters into nominal bucket
			if (actualBucket == null)
				return (null, null, Strings.Invalid_inputs);

			var nominalCubbiesAndToys = actualBucket.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<IPointReducible>();
			if (nominalCubbiesAndToys.Any(fc => !(fc.toy is PhysicalToy)))
				return (null, null, Strings.Invalid_inputs);

			// make sure that we have an error set - if not, create one
			if (align.LastErrorSet == null)
				align.LastErrorSet = new ErrorSet();

			// make sure we have every nominal traceback represented in the results

			if (AddMissingNominalsToResults(nominalCubbiesAndToys, align.LastErrorSet))
			{
				// we updated the table results, so we update the stats results as well.
				BestFitResults = align.LastErrorSet?.MakeCopy();
				computeBuilding.OnToyUpdate(align);
			}

			// next we do similar with actual traceback - in this case, we don't have to make sure we have every
			// single actual neary. we only need ti make sure that all checked points are represented
			var nominals = new List<IPointReducible>();
			foreach (CubbyToyPair nominalFeatAndCubby in nominalCubbiesAndToys)
			{
				// A nominal whose weight is zero, or whose missing weight defaults to zero, takes
				// no part in the fit. It is also left out of the nominals list, so match indices
				// refer to this filtered list and not to nominalCubbiesAndToys.
				if ((nominalFeatAndCubby.cubby.GetSpecificSingleChild<WeightToyVector>()?.GetWeightValueOrDefault(align)
					?? WeightToyFactory.CreateDefault<WeightVectorValue>()).IsZero())
						continue;

				nominals.Add((IPointReducible)nominalFeatAndCubby.toy);
			}

			// Every row starts as unused here. Rows rebuilt after a successful fit are set to
			// UsedInFit = true, and rows added for unmatched nominals stay false.
			MarkAllResultsAsNotUsedInFit(BestFitResults);
			 
			// Now we modify the nominal and or actual feature so that the units, at least, match up.
			var actualTracebacks = align.GetActualInputBucket().GetSpecificChildToysAndDrillContainersOrdered<IPointReducible>();

			// the actuals are always PhysicalToys
			if (actualTracebacks.Any(act => !(act is PhysicalToy)))
				return (null, null, Strings.Invalid_inputs);
			
			align.VerifyIntegrityAndInitializeSnapshots(computeBuilding, nominals.Cast<PhysicalToy>(), actualTracebacks.Cast<PhysicalToy>().ToList(), out bool itemsAreMissing, out var instrumentTransforms);
			if (itemsAreMissing)
				return (null, null, Strings.Failed_to_compute_alignment);
			
			// Both lists keep the order of their sources, so index i in nominalPts is nominals[i]
			// and index j in actualPts is actualTracebacks[j]. Each match tuple depends on this.
			List<PointToy> nominalPts = nominals.Select(pointReducible => new PointToy{Point = pointReducible.GetReduciblePoint(), Name = (pointReducible as Toy)?.Name }).ToList();
			List<PointToy> actualPts = actualTracebacks.Select(pointReducible => new PointToy{Point = pointReducible.GetReduciblePoint(), Name = (pointReducible as Toy)?.Name }).ToList();

			var matches = new List<Tuple<int, int>>();
			var matchCorrespondence = new AutoCorrespondPointSets(nominalPts.Select( nom => nom.Point),  actualPts.Select(act => act.Point),
				null){varyScale=TypedSettings.VaryScale, tolerance=TypedSettings.AutoCorrespondMatchTolerance};
			InitialMatchGuidance initialPtCorrespondence = TypedSettings.MatchByInputOrder ? InitialMatchGuidance.ByOrder : InitialMatchGuidance.ByFullName;
			// The matching attempts run in a fixed order: order or full name, then inter-point
			// distance, then the farthest three points, then partial name. Each later attempt runs
			// only if every earlier one failed.
			bool foundMatchup = PerformInitialMatchAlignment(nominalPts, actualPts, align, matchCorrespondence, out matches, out var altFrameValues, initialPtCorrespondence);
			// When ordered matching is requested and the counts or the fit do not agree, the run
			// fails outright rather than falling back to geometric matching.
			if (!foundMatchup && TypedSettings.MatchByInputOrder)
				return (null, null, Strings.CannotCalculateFitUsingOrderedPointComparison);
			if (foundMatchup && align.State == AlignmentState.Approximate)	// then we did an approximate alignment and are done.
				return (altFrameValues, null, null);

			if (!foundMatchup)
			{
				var matchesOne = matchCorrespondence.MatchByInterPointDistanceThenProximity();
				var testResultsOne = matchCorrespondence.TestMatchupByBestFitting(matchesOne);
				// A match set is accepted only if its RMS is within the limit and it is not
				// degenerate; robustness must exceed 0.0001. A null test result makes the
				// comparison false.
				if (testResultsOne?.Rms <= TypedSettings.MaxAllowableRmsError
					&& testResultsOne.robustnessFactor > robustnessFactorMinimumForFits)
				{
					foundMatchup = true;
					matches = matchesOne;
				}
			}

			if (!foundMatchup)
			{
				var matchesTwo = matchCorrespondence.MatchByFarthest3PointsThenProximity();
				var testResultsTwo = matchCorrespondence.TestMatchupByBestFitting(matchesTwo);
				if (testResultsTwo?.Rms <= TypedSettings.MaxAllowableRmsError
				&& testResultsTwo.robustnessFactor > robustnessFactorMinimumForFits)
				{
					foundMatchup = true;
					matches = matchesTwo;
				}
			}

			if (!foundMatchup)
			{
				// The out parameter is reassigned inside the call; clearing first only drops what
				// the failed attempts left behind.
				matches.Clear();
				foundMatchup = PerformInitialMatchAlignment(nominalPts, actualPts, align, matchCorrespondence, out matches, out altFrameValues, InitialMatchGuidance.ByPartialName);
				if (foundMatchup && align.State == AlignmentState.Approximate)	// then we did an approximate alignment and are done.
					return (altFrameValues, null, null);
			}

			if (!foundMatchup)
				return (null, null, Strings.Unable_to_find_matching_points);
			
			var fitPairs = new List<BestFitPairs>();
			foreach (Tuple<int,int> match in matches)
			{
				var nomToy = nominals[match.Item1];
				var fac = nominalCubbiesAndToys.Where(nominalFeatAndCubby => nominalFeatAndCubby.toy == nomToy)
					.Select(nominalFeatAndCubby => nominalFeatAndCubby.cubby).FirstOrDefault();

				var bfPoint = new BestFitPoint
				{
					name = nominalPts[match.Item1].Name,
					nominal = nominalPts[match.Item1].Point, 
					actual = actualPts[match.Item2].Point,
					actualSourceEntity = actualTracebacks[match.Item2],
					actualPointEntity = actualTracebacks[match.Item2],
					nominalSourceEntity = fac	// used to compute activity level
				};

				// Casting is safe here because every actual was checked to be a PhysicalToy above.
				var actualToy = (PhysicalToy) actualTracebacks[match.Item2];
				
				// if necessary, we need to pull the actual values into the alternate frame.
				bfPoint.actualSourceEntity = actualToy;

				if (instrumentTransforms != null)
				{
					var transforms = actualToy.GetContributors().OfType<Instrument>().ToList();
					if (transforms.Any())
					{
						var inst = transforms.First();
						// Only the first instrument that contributes to the actual is used to
						// carry it into the alternate instrument frame.
						if (inst != null  && instrumentTransforms.TryGetValue(inst, out var actualXForm))
						{
                            bfPoint.actual = actualXForm * bfPoint.actual;
						}
					}
				}
				bfPoints.points.Add(bfPoint);
				fitPairs.Add(new BestFitPairs{nominalToy = fac?.GetToy(), actualToy = actualToy} );
			}

			// Nominals and actuals are both mapped out of the reference frame, so locked axes
			// refer to that frame and not to world axes.
			if (frameTransform != null && bfPoints.points.HasElements())
			{
				// if we are here, then we need to transform the fit points to a neutral frame
				var nominalPtsInNeutralFrame =  bfPoints.points.Select(bfp => bfp.nominal).ToList().MapPointsFromWorld(frameTransform);
				var actualPtsInNeutralFrame = bfPoints.points.Select(bfp => bfp.actual).ToList().MapPointsFromWorld(frameTransform);
				for (int ix = 0; ix < bfPoints.points.Count;  ++ix)
				{
					bfPoints.points[ix].nominal = nominalPtsInNeutralFrame[ix];
					bfPoints.points[ix].actual = actualPtsInNeutralFrame[ix];
				}
			}

			// we run a fit with the bfPoints.
			if (!bfPoints.Guess())
				return (null, null, Strings.Insufficient_Data);

			// We'll only perform the translations on the values that were specified
			if (TypedSettings.AnyLockedDOFs)
			{
				var tmpTranslationX = bfPoints.trans.GetTranslationX();
				var tmpTranslationY = bfPoints.trans.GetTranslationY();
				var tmpTranslationZ = bfPoints.trans.GetTranslationZ();

				if (!TypedSettings.AllowMovementX)
					tmpTranslationX = 0.0;
				if (!TypedSettings.AllowMovementY)
					tmpTranslationY = 0.0;
				if (!TypedSettings.AllowMovementZ)
					tmpTranslationZ = 0.0;

				bfPoints.trans.SetTranslation(new NVector3(tmpTranslationX, tmpTranslationY, tmpTranslationZ));

				var tempRotation = bfPoints.trans.GetRotation();
				if (!TypedSettings.AllowRotationX)
					tempRotation.rX = 0.0;
				if (!TypedSettings.AllowRotationY)
					tempRotation.rY = 0.0;
				if (!TypedSettings.AllowRotationZ)
					tempRotation.rZ = 0.0;

				bfPoints.trans.SetRotation(tempRotation);
			}

			// Deal with scale
			bfPoints.varyScale = TypedSettings.VaryScale;

			// Deal with translation
			bfPoints.varyX = TypedSettings.AllowMovementX;
			bfPoints.varyY = TypedSettings.AllowMovementY;
			bfPoints.varyZ = TypedSettings.AllowMovementZ;

			// Deal with rotation
			bfPoints.varyRx = TypedSettings.AllowRotationX;
			bfPoints.varyRy = TypedSettings.AllowRotationY;
			bfPoints.varyRz = TypedSettings.AllowRotationZ;

			// fit was a success
			if (!bfPoints.RunFit(CancellationToken.None))
				return (null, null, Strings.Insufficient_Data);

			ErrorSet errors = BestFitPointsHelper.GetErrorSetFromFit(bfPoints);
			if (errors != null)
			{
				// so we have to put the original nominal source entities into the
				// error results, because the ones provided are cloned nominals.
				var errorSet = new ErrorSet();
				// This index walk assumes the fit's error list comes back in the same order and
				// count as bfPoints.points.
				for (int ix = 0; ix < errors.ErrorList.Count; ++ix)
				{
					ErrorItem eItem = errors.ErrorList[ix];
					// so now we have to go back to the list of cubby roots and match the
					// ones that correspond to the nominal feature.
					BestFitPoint bftPoint = bfPoints.points[ix];
					var fac = nominalCubbiesAndToys.Where(nominalFeatAndCubby => nominalFeatAndCubby.cubby == bftPoint.nominalSourceEntity)
						.Select(nominalFeatAndCubby => nominalFeatAndCubby.cubby).FirstOrDefault();
					ErrorItemVec eiv = eItem as ErrorItemVec;

					var errorInfo = new ErrorItemVecBestFit()
					{
						Name = eItem.Name,
						Value = eItem.Value,
						SourceEntity = eItem.SourceEntity,
						Delta = eiv.Delta,
						UsedInFit = true,
						NominalCubby = fac
					};
					errorSet.ErrorList.Add(errorInfo);
				}
				// Nominals that were skipped or unmatched are added as rows with UsedInFit false,
				// so the results table always lists every nominal.
				AddMissingNominalsToResults(nominalCubbiesAndToys, errorSet);

				align.LastErrorSet = errorSet;
			}
			else
			{
				align.LastErrorSet = null;
			}
			BestFitResults = align.LastErrorSet?.MakeCopy();
			FitPairs.ReplaceWith(fitPairs);
			// if non-null, we're going to extract the resulting values to save in the
			// results cache. additionally, we'll convert any vector results to
			// a vector group, as this can be a very useful view of the results.

			var (statX, statY, statZ, statMag) = bfPoints.GetStatisticsByComponent();
			LastFitStatsX = statX;
			LastFitStatsY = statY;
			LastFitStatsZ = statZ;
			LastFitStatsMag = statMag;
			// LastFitStatsMag is read without a null check, so GetStatisticsByComponent must
			// return statistics after a successful fit.
			align.LastFitResults = new FitResults
			{
				Rms = LastFitStatsMag.Rms,
				Max = LastFitStatsMag.Max,
				Avg = LastFitStatsMag.Avg,
				Count = LastFitStatsMag.Count
			};
			
			if (align.LastFitResults is null)
				return (null, null, Strings.Insufficient_Data);

			// The RMS limit is applied only to unconstrained fits. With locked axes a larger
			// residual is expected and is accepted.
			if (!TypedSettings.AnyLockedDOFs && align.LastFitResults.Rms > TypedSettings.MaxAllowableRmsError)
				return (null, null, Strings.Fit_error_too_large);

			// compute the residuals - this is defined to be the delta between the nominal and the actual
			var localResiduals = new List<VectorGroupItem>();
			foreach (BestFitPoint bftPoint in bfPoints.points)
			{
				var computedDelta = new NVector3(bftPoint.delta);
				// With weights in use, each component of a residual is kept or zeroed depending on
				// whether its weight is nonzero. For example, weight (0, 2, 1) turns delta (1, 2,
				// 3) into (0, 2, 3).
				if (!bfPoints.IgnoreWeights)
				{
					computedDelta = computedDelta.MultiplyComponents(bftPoint.weight.GetComponentsZeroOrOne());
				}

				NVector3 origin = bfPoints.trans * bftPoint.actual;
				if (frameTransform != null)
				{
					// The residual origin is the fitted actual position mapped back from the
					// neutral frame into world coordinates.
					origin = frameTransform * origin;
				}

				localResiduals.Add(new VectorGroupItem
				{
					Origin = origin,
					Delta = computedDelta,
					SourceEntity = bftPoint.actualSourceEntity,
					IsDeltaPositive = true
				});
			}
			
			// errors can be different each time...
			errorVectors = localResiduals;

			MakeVectorGroupIfNeeded(align);
			
			// with best fit alignment, result is nominal to actual. so no need to invert
			// transform motion
			NScalingTransform returnXform = bfPoints.trans.MakeCopy();
			if (frameTransform != null)
				returnXform = bfPoints.trans.GetMotionInAltFrameST(!frameTransform);
			return (returnXform, instrumentTransforms, null);
		}

		private enum InitialMatchGuidance
		{
			ByOrder, ByFullName, ByPartialName
		}

		private bool PerformInitialMatchAlignment(List<PointToy> nominalPts, List<PointToy> actualPts, 
			Alignment align, AutoCorrespondPointSets autoCor, out List<Tuple<int, int>> matches, 
			out NScalingTransform alignmentTransform, InitialMatchGuidance guidance)
		{
			alignmentTransform = null;
			matches = new List<Tuple<int, int>>();
			FitResultsWithTransformAndRobustness bestFitting = null;

			// create matches from order or from names, and act upon these.
			if (guidance == InitialMatchGuidance.ByOrder)
			{
				// Ordered matching pairs index i with index i, so the two lists must be the same
				// length.
				if (actualPts.Count != nominalPts.Count)
					return false;
				for (int ix = 0; ix < actualPts.Count; ++ix)
					matches.Add(new Tuple<int, int>(ix, ix));
			}
			else
			{
				matches = BestFitPointsHelper.NameMatchPointSets(nominalPts, actualPts, out var ambiguousNames, guidance == InitialMatchGuidance.ByPartialName);
                if (ambiguousNames)
					return false;
			}

			// see if there are now sufficient points for a non-degenerate fit - in that case, we
			//  do an approximate alignment which is super easy
			if (actualPts.Count < 3
				&& (matches.Count == 1 || matches.Count == 2)
				&& AlignmentBehavior.PerformApproximateAlignment(matches.Select(
						match => new BestFitPoint
						{
							nominal = nominalPts[match.Item1].GetReduciblePoint(), actual = actualPts[match.Item2].GetReduciblePoint()
						}
					).ToList(), out alignmentTransform, out FitResults results, out _))
			{
				align.LastFitResults = results;
				align.State = AlignmentState.Approximate;
				return true;
			}

			bestFitting = autoCor.TestMatchupByBestFitting(matches);
			if (bestFitting?.Rms <= TypedSettings.MaxAllowableRmsError)
			{
				// Matches are refined by transforming with the trial fit and pairing by nearest
				// point. The refinement is kept only if it covers at least as many points, stays
				// within the RMS limit and is strictly more robust.
				var proximityMatches = autoCor.MatchByTransformingThenProximity(bestFitting.fitTransform);
				var proximityResults = autoCor.TestMatchupByBestFitting(proximityMatches);
				if (proximityResults != null && proximityResults.Count >= bestFitting.Count
					&& proximityResults.Rms <= TypedSettings.MaxAllowableRmsError 
					&& proximityResults.robustnessFactor > bestFitting.robustnessFactor)
				{
					// guessing closer results in a better alignment.
					matches = proximityMatches;
					return true;
				}
				return true;
			}

			return false;
		}

		// update our results database with any missing values
		private static bool AddMissingNominalsToResults(ICollection<CubbyToyPair> nominalCubToy, ErrorSet errors)
		{
			// this method exists because the BF results only includes actual points that are really involveld in
			//  the fit.
			if (nominalCubToy is null || errors is null)
				return false;

			bool updated = false;
			foreach (var toyCubPair in nominalCubToy)
			{
				bool found = false;
				foreach (var errorItem in errors.ErrorList)
				{
					// Rows are matched on the nominal cubby reference, not on name, so two
					// nominals with the same name still each get a row.
					if (errorItem is ErrorItemVecBestFit bfErrorItem
					    && bfErrorItem.NominalCubby == toyCubPair.cubby)
					{
						found = true;
						break;
					}
				}
				// not found, so add item to the error result
				if (!found)
				{
					errors.ErrorList.Add(new ErrorItemVecBestFit
					{
						Name = toyCubPair.toy.Name, UsedInFit = false, NominalCubby = toyCubPair.cubby
					});
					updated = true;
				}
			}
			return updated;
		}

		/// <summary>
		/// Mark all results as not used in fit - we'll use this to mark the rows that are used.
		/// </summary>
		private static void MarkAllResultsAsNotUsedInFit(ErrorSet errors)
		{
			if (errors is null)
				return;

			foreach (var errorItem in errors.ErrorList)
			{
				if (errorItem is ErrorItemVecBestFit bfErrorItem)
					bfErrorItem.UsedInFit = false;
			}
		}

		public override void OnVectorGroupOptionEnabled(Alignment align)
		{
			// we could be in any state here -- have the vector group, have no vector group, and we might have
			// some errors
			if (errorVectors is null || !errorVectors.Any())
				return;
			MakeVectorGroupIfNeeded(align);
		}
	}
}
