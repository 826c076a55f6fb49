using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology
{
	public partial class AlignmentFeaturePoints
	{
		/// <summary>
		/// Alignment.Compute calls this before every PerformAlignment: the results of the previous run
		/// are cleared, so a run that fails never leaves them looking current. A fit that succeeds fills
		/// them again (StoreResults).
		/// </summary>
		public override void PrepareResults()
		{
			LastConstraintSituation = ConstraintSituation.Unknown;
			LastFitStatsX = null;
			LastFitStatsY = null;
			LastFitStatsZ = null;
			LastFitStatsMag = null;
			LastWorstPointDeviation = null;
			LastWorstPoint = null;
			errorVectors.Clear();
		}

		/// <summary>
		/// Fits the features of the actual bucket onto their nominals. Each feature is weighted per axis of
		/// the frame of reference by the weight toy of its construction, made from its degrees of freedom
		/// on first use. A surface point (a nominal point with a normal) slides along its nominal plane, so
		/// it holds only along the normal. The fit is repeated while it keeps moving (IterateAlignment); the
		/// transform carries the actuals onto the nominals.
		/// </summary>
		public override (NScalingTransform, Dictionary<Instrument, NTransform>, string) PerformAlignment(ComputeInformation computeInfo, Alignment align)
		{
			var bld = (MetrologyBuilding)computeInfo.Building;
			align.EnsureCompleteSavedSnapshotIsPresent(bld);

			InputBucket features = align.GetActualInputBucket();
			if(features == null)
			{
				return (null, null, Strings.Invalid_inputs);
			}

			// The weights name the axes of the frame of reference (EvaluateDegreesOfFreedom), so the fit
			// runs in that frame. An identity frame is no different from none.
			NTransform frame = align.GetFrameOfReference()?.Frame;
			if(frame != null && frame.IsIdentity())
			{
				frame = null;
			}

			// Every construction gets its weight toy, measured or not, so each one is listed as an input.
			var inputs = new List<(CubbyToyPair ct, WeightVectorValue weight)>();
			foreach(Cubby cubby in features.Children.Where(c => c.Data is Construction).ToList())
			{
				var constructionCt = new CubbyToyPair { cubby = cubby, toy = cubby.Data };
				WeightToyVector weightToy = cubby.GetSpecificSingleChild<WeightToyVector>() ?? InitializeWeightToy(align, constructionCt);
				inputs.Add((constructionCt, weightToy.GetWeightValueOrDefault(align)));
			}

			var nominals = new List<PhysicalToy>();
			var actuals = new List<PhysicalToy>();
			var usedInputs = new List<(Construction con, PhysicalToy nom, PhysicalToy act, WeightVectorValue weight)>();
			foreach(var (ct, weight) in inputs)
			{
				var con = (Construction)ct.toy;
				PhysicalToy nomToy = con.GetNominalOrComputedNominal();
				PhysicalToy actToy = con.GetActualPhysicalToy();
				// Features not measured yet, or weighted to zero, take no part.
				if(nomToy is not IPointReducible || actToy is not IPointReducible || !nomToy.Valid || !actToy.Valid || weight.IsZero())
				{
					continue;
				}

				nominals.Add(nomToy);
				actuals.Add(actToy);
				usedInputs.Add((con, nomToy, actToy, weight));
			}

			align.VerifyIntegrityAndInitializeSnapshots(bld, nominals, actuals, out bool needToAbortCompute, out var instrumentTransforms);
			if(needToAbortCompute)
			{
				return (null, null, Strings.Failed_to_compute_alignment);
			}

			var bft = new BestFitPointsToPoints { varyScale = Settings.VaryScale };
			// Index-aligned with bft.points: the nominal plane of a surface point, null for the others.
			var planes = new List<Plane>();
			int numDofContributors = 0;
			NTransform toFrame = frame == null ? null : !frame;
			foreach(var (con, nomToy, actToy, weight) in usedInputs)
			{
				NVector3 actual = ((IPointReducible)actToy).GetReduciblePoint();
				// An actual measured by an instrument that has moved since the snapshot is taken back to
				// where the snapshot has it.
				var inst = actToy.GetContributors().OfType<Instrument>().FirstOrDefault();
				if(inst != null && instrumentTransforms != null && instrumentTransforms.TryGetValue(inst, out var instDelta))
				{
					actual = instDelta * actual;
				}

				var point = new BestFitPoint(con.Name, ((IPointReducible)nomToy).GetReduciblePoint(), actual)
				{
					weight = weight.ComponentWeights * weight.OverallWeight,
					actualSourceEntity = con,
					actualPointEntity = actToy,
					nominalSourceEntity = nomToy
				};
				if(toFrame != null)
				{
					point.MapPoints(toFrame);
				}

				Plane plane = null;
				var (nomPoint, _) = GetNominalAndActualSurfacePointIfApplicable(nomToy, actToy);
				if(nomPoint != null)
				{
					NVector3 normal = toFrame != null ? toFrame.MultiplyRot(nomPoint.Normal) : nomPoint.Normal;
					plane = new Plane(new NTransform(point.nominal, normal));
					IgnoreIfOrthogonal(point.weight.x != 0, NVector3.Component.X, normal, ref point.weight, ref numDofContributors);
					IgnoreIfOrthogonal(point.weight.y != 0, NVector3.Component.Y, normal, ref point.weight, ref numDofContributors);
					IgnoreIfOrthogonal(point.weight.z != 0, NVector3.Component.Z, normal, ref point.weight, ref numDofContributors);
				}
				else
				{
					numDofContributors += point.weight.GetNumberOfNonZeroComponents();
				}

				bft.points.Add(point);
				planes.Add(plane);
			}

			int unknowns = bft.varyScale ? 7 : 6;
			LastConstraintSituation = numDofContributors == 0 ? ConstraintSituation.Unconstrained
				: numDofContributors < unknowns ? ConstraintSituation.UnderConstrained
				: numDofContributors == unknowns ? ConstraintSituation.ExactlyConstrained
				: ConstraintSituation.OverConstrained;

			// A rigid transform needs three features at least.
			if(bft.points.Count < 3)
			{
				return (null, null, Strings.Insufficient_Data);
			}

			// The nominal points give the first placement; surface points then take the foot of their
			// actual on the nominal plane as their nominal.
			var cumulativeTransform = new NScalingTransform();
			if(bft.Guess())
			{
				cumulativeTransform = bft.trans.MakeCopy();
				foreach(BestFitPoint point in bft.points)
				{
					point.actual = cumulativeTransform * point.actual;
				}

				bft.trans = new NScalingTransform();
			}

			for(int i = 0; i < bft.points.Count; i++)
			{
				if(planes[i] != null)
				{
					bft.points[i].nominal = planes[i].ProjectPointToPlane(bft.points[i].actual);
				}
			}

			if(!IterateAlignment(bft, planes, ref cumulativeTransform, out ErrorSet errors, out var componentStats))
			{
				return Fail();
			}

			// A constraint situation that stops the iteration at its first solve leaves that solve in the
			// fit, not yet applied.
			if(componentStats.Item4 == null)
			{
				ApplyTransformAndResetFit(bft, ref cumulativeTransform, planes);
				errors = BestFitPointsHelper.GetErrorSetFromFit(bft);
				componentStats = bft.GetStatisticsByComponent(false);
			}

			NScalingTransform alignmentTransform = frame == null
				? cumulativeTransform
				: new NScalingTransform(frame) * cumulativeTransform * new NScalingTransform(toFrame);

			StoreResults(align, bft, errors, componentStats, frame);
			DetermineWorstPointDeviationFromNormalAxis(align, alignmentTransform);

			return (alignmentTransform, instrumentTransforms, null);
		}

		/// <summary>
		/// Puts the results of the fit where the report and the view read them: the statistics per axis
		/// of the frame, the fit results and error set of the alignment, and the error vectors (from each
		/// nominal to its moved actual, in world) in the vector group when it is asked for.
		/// </summary>
		private void StoreResults(Alignment align, BestFitPointsToPoints bft, ErrorSet errors,
								  (StatisticsDouble x, StatisticsDouble y, StatisticsDouble z, StatisticsDouble mag) componentStats, NTransform frame)
		{
			LastFitStatsX = componentStats.x;
			LastFitStatsY = componentStats.y;
			LastFitStatsZ = componentStats.z;
			LastFitStatsMag = componentStats.mag;

			align.LastErrorSet = errors;
			align.LastFitResults = LastFitStatsMag == null ? null : new FitResults
			{
				Rms = LastFitStatsMag.Rms,
				Max = LastFitStatsMag.Max,
				Avg = LastFitStatsMag.Avg,
				Count = LastFitStatsMag.Count
			};

			var residuals = new List<VectorGroupItem>();
			foreach(BestFitPoint point in bft.points)
			{
				// Axes weighted to zero are left out of the residual, as they are of the statistics.
				NVector3 delta = point.delta.MultiplyComponents(point.weight.GetComponentsZeroOrOne());
				residuals.Add(new VectorGroupItem
				{
					Origin = frame == null ? point.nominal : frame * point.nominal,
					Delta = frame == null ? delta : frame.MultiplyRot(delta),
					SourceEntity = point.actualSourceEntity,
					IsDeltaPositive = true
				});
			}

			errorVectors = residuals;
			MakeVectorGroupIfNeeded(align);
		}

		public override void OnVectorGroupOptionEnabled(Alignment align)
		{
			if(errorVectors == null || !errorVectors.Any())
			{
				return;
			}

			MakeVectorGroupIfNeeded(align);
		}
	}
}
