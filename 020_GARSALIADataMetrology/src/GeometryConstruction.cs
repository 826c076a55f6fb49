/*
 * Keeps a measured geometry feature together with its GD&T checks, the points those checks read
 * and its derived cardinal-point children. Compute first clears the stored GD&T point lists and
 * the behavior's last computed nominal, then runs the base compute. When the feature has no
 * computable of its own, it may pull in a nearby nominal and compute once more. Between computes,
 * the GD&T lists are filled by SetPointsForGdt or SetExtractionPointsAndDirsForGDT and read back
 * by GetMeasurementsForGDT. ComputeByOnlyTransformingIfPossible moves those same lists by a common
 * transform rather than refitting. Serialize and the serializer constructor must read and write
 * fields in the same order.
 */
namespace GARSALIA.Data.Metrology;

using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using Core;
using Core.ExtensionMethods;
using Data.Framework;
using Data.Framework.Interfaces;
using Fitting.Geometry;
using Geometry;
using Logging;
using MetrologyBuilding_Toys;

[Blur("GeometryConstruction", 2)]
public class GeometryConstruction
	: Construction
	, IGDTBucket
	, IComputable
	, IDirtManagement
	, IBlurSerializable
	, IExportablePoints
	, ICanBeComputableOutput
	, GDT.ICanBeDatum
{
	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GeometryConstruction");

	private readonly object _computeLock = new();

	/// <summary>Child kinds named by role; each maps to its prescribed child slot. Unordered children are the unprescribed ones.</summary>
	public enum ChildrenTypes
	{
		UnorderedChildren = PrescribedChild.Unprescribed,
	}

	private string _datumLabel;

	/// <summary>
	/// The base outputs followed by the GD&amp;T bucket slot, built once and shared by every
	/// instance.
	/// </summary>
	private static readonly List<PrescribedChild> _geomConPrescribedOutputs =
	[
		.. PrescribedOutputs,
		PrescribedChild.GdtBucket,
	];

	/// <summary>
	/// The field order here must match the reading order in the serializer constructor.
	/// </summary>
	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		s.Write(_datumLabel);
		s.Write(ExtractionPointsForGDT);
		s.Write(ExtractionDirsForGDT);
		s.WriteObjects(MeasuredPointsForGDT);
		s.Write(CompensatedPointsForGDT);
		s.Write(MyComputable);
	}

	/// <summary>
	/// The saved schema number gates fields added later: extraction directions are read only from
	/// schema 2 on, and compensated points only from schema 1 on.
	/// </summary>
	protected GeometryConstruction(BlurSerializer s)
		: base(s)
	{
		var toyVersion = s.GetSavedSchema<GeometryConstruction>(this);
		_datumLabel = s.ReadString();
		ExtractionPointsForGDT = s.ReadList<NVector3>();
		if (toyVersion >= 2)
		{
			ExtractionDirsForGDT = s.ReadList<NVector3f>();
		}

		MeasuredPointsForGDT = s.ReadObjectList<PointToy>();
		if (toyVersion >= 1)
		{
			CompensatedPointsForGDT = s.ReadList<NVector3>();
		}

		MyComputable = (IComputable)s.ReadObject();
	}

	public string DatumLabel { get => _datumLabel; set => _datumLabel = value; }
	public List<GeometryConstruction> Geometries => [this, ];

	public GeometryConstruction(GeometryBehavior behavior)
		: base(behavior)
	{
	}

	public GeometryConstruction(Construction source)
		: base(source)
	{
	}

	public GeometryBehavior TypedBehavior => (GeometryBehavior)Behavior;

	public IComputable MyComputable { get; set; }

	/// <summary>
	/// The GD&amp;T bucket is created only when the behavior supplies at least one default check.
	/// Each check is renamed to its descriptive name, and checks with cross-section criteria take
	/// the tolerance from the building's settings.
	/// </summary>
	public void AddDefaultGdtChecks(MetrologyBuilding bld)
	{
		var defaultChecks = TypedBehavior.GetDefaultGdtChecks();
		if (!defaultChecks.Any())
		{
			return;
		}

		var holder = GetGDTBucketOrAdd();

		foreach (var gdtCheck in defaultChecks)
		{
			if (gdtCheck is GDT.IHaveGDTCrossSectionCriteria cs)
			{
				cs.CrossSectionCriteria = bld.SettingsBucket.GDTCrossSectionCriteriaTolerance;
			}

			gdtCheck.Name = gdtCheck.DescriptiveName;
			holder.AddChild(new(gdtCheck, PrescribedChild.MeAtIndex0), true, true);
		}
	}

	/// <summary>
	/// Returns null when there is no GD&amp;T bucket. Otherwise it returns the first result whose
	/// check type is exactly the behavior's primary form check type; subclasses do not match.
	/// </summary>
	public CriteriaGDT? GetDefaultGDTCheck()
	{
		var defaultType = TypedBehavior.PrimaryFormCheckType;
		var results = GetGDTCriteriaResults();
		if (results == null)
		{
			return null;
		}

		return results.FirstOrDefault(c => c.Check.GetType() == defaultType);
	}

	public GdtNode? GetGDTBucket()
	{
		return (GdtNode?)GetPrescribedChildsToy(PrescribedChild.GdtBucket);
	}

	public GdtNode GetGDTBucketOrAdd()
	{
		return (GdtNode)GetPrescribedChildsToyOrAdd(PrescribedChild.GdtBucket);
	}

	public override IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
	{
		return _geomConPrescribedOutputs;
	}

	/// <summary>
	/// Drops the GD&amp;T bucket itself from the outputs and adds every GD&amp;T check found under
	/// it, including those inside nested containers.
	/// </summary>
	public override HashSet<Toy> GetOutputs()
	{
		var outputs = base.GetOutputs();
		var gdtBucket = GetGDTBucket();
		if (gdtBucket != null)
		{
			outputs.Remove(gdtBucket);
			outputs.UnionWith(gdtBucket.GetChildToysOfTypeAndDrillContainers<GeometryConstructionGDTCheck>());
		}

		return outputs;
	}

	public List<Type>? GetValidCheckTypesForGDTBucketHolder()
	{
		return TypedBehavior.ValidGdtCheckTypesForBehavior();
	}

	/// <summary>
	/// Extraction points take priority over measured points. Directions are used only when their
	/// count equals the point count, for example 10 points with 10 directions; otherwise every
	/// probing direction is NVector3.Invalid. Each extraction direction is reversed to give the
	/// probing direction. Both outputs stay null when neither list has elements.
	/// </summary>
	public void GetMeasurementsForGDT(
		out List<PointToy>? measurements,
		out List<NVector3>? compensatedPoints)
	{
		measurements = null;
		compensatedPoints = null;

		if (ExtractionPointsForGDT.HasElements())
		{
			var hasDirs = ExtractionDirsForGDT.HasElements() && ExtractionDirsForGDT!.Count == ExtractionPointsForGDT.Count;
			var measurementsInner = ExtractionPointsForGDT.Count.CreateListWithSize<PointToy>();
			// Each index writes only its own slot of a list already sized to the point count, so
			// the parallel writes do not overlap.
			Parallel.For(0, ExtractionPointsForGDT.Count, i =>
			{
				measurementsInner[i] = new PointToy
				{
					Point = ExtractionPointsForGDT[i],
					ProbingDirection = hasDirs ? ExtractionDirsForGDT![i].ToNVector3().Reverse() : NVector3.Invalid,
				};
			});

			measurements = measurementsInner;
		}
		else if (MeasuredPointsForGDT.HasElements())
		{
			// With a single input plane, the measured points are projected onto it, and so are the
			// compensated points if any exist. Without such a plane, the stored lists themselves
			// are returned, not copies.
			if (GetSingleInputPlaneToy() is { } projPlane)
			{
				var measurementsInner = MeasuredPointsForGDT.Count.CreateListWithSize<PointToy>();
				Parallel.For(0, MeasuredPointsForGDT.Count, i =>
				{
					var pt = MeasuredPointsForGDT[i];
					measurementsInner[i] = new PointToy(pt)
					{
						Point = projPlane.BoundedPlaneGeom.ProjectPointToPlane(pt.Point),
						ProbingDirection = pt.GetProbingDirection(),
					};
				});
				measurements = measurementsInner;
				if (CompensatedPointsForGDT.HasElements())
				{
					var compensatedPointsInner = CompensatedPointsForGDT.Count.CreateListWithSize<NVector3>();
					Parallel.For(0, CompensatedPointsForGDT.Count, i =>
					{
						compensatedPointsInner[i] = projPlane.BoundedPlaneGeom.ProjectPointToPlane(CompensatedPointsForGDT[i]);
					});
					compensatedPoints = compensatedPointsInner;
				}
			}
			else
			{
				measurements = MeasuredPointsForGDT;
				compensatedPoints = CompensatedPointsForGDT;
			}
		}
	}

	public List<CriteriaGDT>? GetGDTCriteriaResults()
	{
		var gdtBucket = GetGDTBucket();
		if (gdtBucket == null)
		{
			return null;
		}

		return gdtBucket.GetDirectChildToys().OfType<GDTCheckToy>().Select(gdt => gdt.GetCriteriaResults()).ToList();
	}

	public List<NVector3>? ExtractionPointsForGDT { get; private set; }
	public List<NVector3f>? ExtractionDirsForGDT { get; private set; }

	public void SetExtractionPointsAndDirsForGDT(List<NVector3>? pts, List<NVector3f>? dirs)
	{
		ExtractionPointsForGDT = pts;
		ExtractionDirsForGDT = dirs;
	}

	public List<PointToy>? MeasuredPointsForGDT { get; private set; }
	public List<NVector3>? CompensatedPointsForGDT { get; private set; }

	private PointToy ConvertFitPointToPointToy(FitPoint fp)
	{
		var ptToy = new PointToy { Point = fp.pt, ProbingDirection = fp.probingDir };
		ptToy.SetTargetOffsets(new(fp.offset, fp.offsetRadial));
		return ptToy;
	}

	/// <summary>
	/// Compensated points are kept only when every fit point has a nonzero offset or radial offset
	/// and a probe compensation result. For example, with three points where one has both offsets
	/// at zero, CompensatedPointsForGDT becomes null. An empty input passes this test and yields
	/// two empty lists.
	/// </summary>
	public void SetPointsForGdt(List<FitPoint> fitPoints)
	{
		var hasOffsetsAndCompResults = fitPoints.All(fp => (fp.offset != 0 || fp.offsetRadial != 0) && fp.probeCompResult != null);
		MeasuredPointsForGDT = fitPoints.Count.CreateListWithSize<PointToy>();
		CompensatedPointsForGDT = hasOffsetsAndCompResults ? fitPoints.Count.CreateListWithSize<NVector3>() : null;

		Parallel.For(0, fitPoints.Count, i =>
		{
			MeasuredPointsForGDT[i] = ConvertFitPointToPointToy(fitPoints[i]);
			if (hasOffsetsAndCompResults)
			{
				CompensatedPointsForGDT![i] = fitPoints[i].probeCompResult!.probeSufacePoint;
			}
		});
	}

	/// <summary>
	/// Runs under _computeLock. The GD&amp;T lists and the last computed nominal are cleared first,
	/// so only what this pass sets survives.
	/// </summary>
	public override string? Compute(ComputeInformation computeInfo)
	{
		using var _ = new ScopedLock(_computeLock);

		var needToRecompute = false;
		ExtractionPointsForGDT = null;
		ExtractionDirsForGDT = null;
		MeasuredPointsForGDT = null;
		CompensatedPointsForGDT = null;

		TypedBehavior.lastComputedNominal = null;

		var baseComputeResult = base.Compute(computeInfo);

		if (MyComputable == null)
		{
			// Tries nearby nominal extraction only when the base compute returned null, the
			// physical toy is valid and no nominal was computed.
			if (baseComputeResult == null)
			{
				var childToy = GetActualPhysicalToy();
				if (childToy != null && childToy.Valid && TypedBehavior.lastComputedNominal == null)
				{
					needToRecompute = TypedBehavior.AutoExtractNearbyNominal(childToy.GetGeometry(), (MetrologyBuilding)computeInfo.Building, computeInfo.ToyRemover);
					if (needToRecompute)
					{
						logger.Info($"We extracted a nominal for {this}");
						computeInfo.Building.AddNotificationToQueue(new MetrologyBuildingGeometryConstructionNominalAutoExtracted(GetNominalCubby()));
					}
				}
			}

			// The computed nominal child follows the behavior: it is removed when no nominal was
			// computed, and stored otherwise.
			if (TypedBehavior.lastComputedNominal == null)
			{
				DeleteComputedNominal(computeInfo.ToyRemover);
			}
			else
			{
				SetComputedNominal((MetrologyBuilding)computeInfo.Building, TypedBehavior.lastComputedNominal, true, computeInfo.ToyRemover);
			}
		}

		ComputeResultsRequiringNominalAndActual();

		// After a nominal is extracted, the whole compute runs again so the results take that
		// nominal into account.
		if (needToRecompute)
		{
			return Compute(computeInfo);
		}

		return baseComputeResult;
	}

	/// <summary>
	/// Returns false whenever a full recompute is needed instead of a plain transform. The GD&amp;T
	/// point lists are then moved with the transform common to all contributors; the point toys are
	/// transformed in place, and the other lists are replaced by transformed copies.
	/// </summary>
	public override bool ComputeByOnlyTransformingIfPossible(ComputeInformation computeInfo, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
	{
		var baseDidCompute = base.ComputeByOnlyTransformingIfPossible(computeInfo, movingInstsAndDeltaTransforms);
		if (!baseDidCompute)
		{
			return false;
		}

		var beh = (GeometryBehavior)GetActualBehavior();
		// Uses the first delta transform only, so the dictionary must hold at least one entry. A
		// rotation whose squared length exceeds 25 (length above 5) rules out transforming lines
		// and cylinders that match the nominal direction.
		if (movingInstsAndDeltaTransforms.Values.First().GetRotation().MagnitudeSquared() > 5 * 5)
		{
			if ((beh is LineBehavior { LineBehaviorSettings.MatchNominalDirection: true })
				|| (beh is CylinderBehavior { CylinderBehaviorSettings.MatchNominalDirection: true }))
			{
				return false;
			}
		}

		// If no nominal exists and one can now be extracted, a notification is queued and false is
		// returned so the caller recomputes.
		if (GetNominal() == null)
		{
			var bld = (MetrologyBuilding)computeInfo.Building;
			if (beh.AutoExtractNearbyNominal(GetActualPhysicalToy().GetGeometry(), bld, computeInfo.ToyRemover))
			{
				logger.Info($"Spawned change triggered -- we extracted a nominal for {this}");
				bld.AddNotificationToQueue(new MetrologyBuildingGeometryConstructionNominalAutoExtracted(GetNominalCubby()));
				return false;
			}
		}

		var pt = GetActualPhysicalToy();

		var commonTransform = pt.GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms);
		if (MeasuredPointsForGDT != null)
		{
			Parallel.ForEach(MeasuredPointsForGDT, pointToy =>
			{
				pointToy.TransformToy(commonTransform);
			});
		}

		if (CompensatedPointsForGDT != null)
		{
			CompensatedPointsForGDT = CompensatedPointsForGDT.TransformPoints(commonTransform, transformInPlace: false);
		}

		if (ExtractionPointsForGDT != null)
		{
			ExtractionPointsForGDT = ExtractionPointsForGDT.TransformPoints(commonTransform, transformInPlace: false);
		}

		if (ExtractionDirsForGDT != null)
		{
			ExtractionDirsForGDT = ExtractionDirsForGDT.TransformDirections(commonTransform, transformInPlace: false);
		}

		return true;
	}

	/// <summary>
	/// Builds the GD&amp;T bucket as a GdtNode and the cardinal points parent as a Node. Every
	/// other slot is left to the base class.
	/// </summary>
	public override Cubby? MakePrescribedChild(PrescribedChild pc)
	{
		return pc switch
		{
			PrescribedChild.GdtBucket => AddPrescribedChild(new GdtNode(), pc),
			PrescribedChild.CardinalPointsParent => AddPrescribedChild(new Node(true), pc),
			_ => base.MakePrescribedChild(pc),
		};
	}

	public Node? GetCardinalPointsBucket() => GetPrescribedChildsToy(PrescribedChild.CardinalPointsParent) as Node;

	public Node? GetCardinalPointsBucketOrAdd() => GetPrescribedChildsToyOrAdd(PrescribedChild.CardinalPointsParent) as Node;

	/// <summary>
	/// True only when the behavior returns a non-null, non-empty list of point construction
	/// methods.
	/// </summary>
	public bool CanCreateCardinalPointFeatures()
	{
		var pointMethods = TypedBehavior.GetCardinalPointConstructionMethodsForPointBehavior();
		if (pointMethods is null)
		{
			return false;
		}

		return pointMethods.Any();
	}

	/// <summary>
	/// Takes me and makes points that are always up to date with just my toy, so that I can hold onto other point geometries
	/// </summary>
	/// <param name="createdCubbies">The created objects if this function returns true</param>
	/// <returns>True if the construction created any children.</returns>
	public bool CreateCardinalPointFeatures(out List<Cubby> createdCubbies)
	{
		// Returns false only when the behavior offers no point methods. If the cardinal points
		// bucket is missing, it is created and its holder is reported among the created cubbies.
		var mb = GetMetrologyBuilding();
		createdCubbies = new List<Cubby>();
		var pointMethods = TypedBehavior.GetCardinalPointConstructionMethodsForPointBehavior();
		if (pointMethods is null || !pointMethods.Any())
		{
			return false;
		}

		var cardinalPointsTemp = GetCardinalPointsBucket();
		if (cardinalPointsTemp == null)
		{
			cardinalPointsTemp = GetCardinalPointsBucketOrAdd();
			createdCubbies.Add(cardinalPointsTemp.GetFirstHolderOfMe()!);
		}

		foreach (var pointMethod in pointMethods)
		{
			// A slot already holding a point construction with the same method is kept. Any other
			// slot gets a new point construction.
			var existingChild = cardinalPointsTemp.GetPrescribedChild(GetPrescribedChildForConstructionMethod(pointMethod))?.GetToy() as GeometryConstruction;
			if (existingChild != null)
			{
				if (existingChild.TypedBehavior is PointBehavior pointBehavior && pointBehavior.DesiredConstructionMethod == pointMethod)
				{
					continue;
				}
			}

			var name = GetTranslatedCardinalPointName(pointMethod);
			// Each new point takes this construction as its single input at index 0, so it follows
			// this feature's geometry.
			var cubby = mb.AddConstruction(cardinalPointsTemp, name, new PointBehavior(pointMethod));
			createdCubbies.Add(cubby);
			cubby.ChildTag = GetPrescribedChildForConstructionMethod(pointMethod);
			var con = (GeometryConstruction)cubby.GetToy();
			var inputBucket = con.GetInputBucketOrAdd(); //Get the input bucket that the point is going to use: this construction
			inputBucket.AddChild(new Cubby(this, PrescribedChild.MeAtIndex0), true, true);
		}

		return true;
	}

	/// <summary>
	/// Only EndA, EndB and ObjectMidPoint have slots; any other method throws ArgumentException.
	/// </summary>
	public static PrescribedChild GetPrescribedChildForConstructionMethod(ConstructionMethod method)
	{
		return method switch
		{
			ConstructionMethod.EndA => PrescribedChild.CardinalPointsEndA,
			ConstructionMethod.EndB => PrescribedChild.CardinalPointsEndB,
			ConstructionMethod.ObjectMidPoint => PrescribedChild.CardinalPointsMid,
			_ => throw new ArgumentException(),
		};
	}

	private string GetTranslatedCardinalPointName(ConstructionMethod pointBehaviorMethod)
	{
		return pointBehaviorMethod switch
		{
			ConstructionMethod.EndA => GetDefaultNameForPrescribedChild(PrescribedChild.CardinalPointsEndA),
			ConstructionMethod.EndB => GetDefaultNameForPrescribedChild(PrescribedChild.CardinalPointsEndB),
			ConstructionMethod.ObjectMidPoint => GetDefaultNameForPrescribedChild(PrescribedChild.CardinalPointsMid),
			_ => throw new InvalidOperationException(),
		};
	}

	/// <summary>
	/// Without an input bucket, returns an info object with all fields null and a zero-length bit
	/// array.
	/// </summary>
	public ExportedPointsInfo GetDataForExport()
	{
		return GetInputBucket()?.GetDataForExport()
			?? new ExportedPointsInfo(null, null, null, null, null, null, new BitArray(0));
	}
}
