using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Core;
using JetBrains.Annotations;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Data.Metrology
{

[Blur("MetrologyBuildingToy", 1)]
public abstract class MetrologyBuildingToy : Toy
{
	protected MetrologyBuildingToy() { HasBeenAttachedToBuilding = false; }

	protected MetrologyBuildingToy(MetrologyBuildingToy source) : base(source)
	{
		// A copy starts unattached so it receives its own first-attach setup, such as default
		// tolerances, when added to a building.
		HasBeenAttachedToBuilding = false;
	}

	protected MetrologyBuildingToy(BlurSerializer s) : base(s)
	{
		// Files saved before schema 1 carry no flag; they are treated as already attached so
		// loading them never reapplies default tolerances over saved ones.
		if (s.GetSavedSchema<MetrologyBuildingToy>(this) >= 1)
		{
			HasBeenAttachedToBuilding = s.ReadBool();
		}
		else
		{
			// mimic what would occur when attaching to building for the first time, if it was attached to a building
			HasBeenAttachedToBuilding = true;
		}
	}

	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		// Written unconditionally after the base data; the schema 1 read in the loading
		// constructor expects exactly this bool in this position.
		s.Write(HasBeenAttachedToBuilding);
	}


	public bool HasBeenAttachedToBuilding { get; private set; }

	[CanBeNull]
	public MetrologyBuilding GetMetrologyBuilding() => GetBuilding() as MetrologyBuilding;

    public UnitsProfile GetBuildingUnits() => GetMetrologyBuilding()?.Converter?.BuildingUnits;

    public virtual void MakeRequiredChildren() { }

    public virtual bool CanBeDuplicatedByUser => true;

    public virtual bool CanBeDuplicatedAsChild => true;

	/// <summary>
    /// If I'm the Nominal or Actual measurement of a Construction, then fetch that construction.
    /// If not, call GetFirstConstructionForWhichIAmANominal
    /// (which allows Nominals to have multiple constructions and returns the one in the same scope we're processing)
    /// </summary>
	public Construction GetConstructionForWhichIAmTheNominalOrActual()
	{
		// Only a construction whose actual or computed nominal is this very toy counts; being some
		// other output of a construction falls through to the holder search.
		if (this is ICanBeComputableOutput output && output.MyComputable is Construction myConstruction)
		{
			if (myConstruction.GetActual() == this || myConstruction.GetComputedNominal() == this)
			{
				return myConstruction;
			}
		}

		return GetFirstConstructionForWhichIAmANominal();
	}

	/// <summary>
	/// Gets the first construction for which I am defined as the nominal for,
	/// by traversing up this->holders->parents until it finds a toy of type Construction who's nominal is this,
	/// when that scope is processed to use the nominal, the nominal is this.
	/// Note that the only interface for this is Part.GetNominalRecursive,
	/// all other places including constructions GetNominal and the protected GetNominal all call GetNominalRecursive
	/// </summary>
	public Construction GetFirstConstructionForWhichIAmANominal()
	{
		// Holders are checked in order and the first construction whose nominal is this toy wins;
		// with no matching holder, or no building, the result is null.
		foreach (Cubby holder in WhoHoldsMe)
		{
			var parent = holder.GetParent()?.GetToy();
			if (parent is Construction construction && construction.GetNominal() == this)
			{
				//this is in this context, but while this function is supposed to be used on a reference to me that is equivalent to this (like a rename),
				//for robustness we call GetEquivalentCubbyForContext to pass the correct holder (as likely this holder here was not the one we were given originally
				return (Construction)GetMetrologyBuilding()?.GetEquivalentCubbyForContext(parent.GetFirstHolderOfMe(), null)?.GetToy();
			}
		}

		return null;
	}

	/// <inheritdoc cref="Toy.OnToyAttachedToBuilding"/>
	public override void OnToyAttachedToBuilding(Building building)
	{
		base.OnToyAttachedToBuilding(building);

		// Check if we've already done the first-time stuff when attaching to the building for the first time (after construction)
		// this is done to handle situations where we load this up into an already existing building, such as a Combine
		if (!HasBeenAttachedToBuilding)
		{
			// A building that is not a MetrologyBuilding makes this cast throw; a null building
			// reaches the null check inside and throws NotAttachedToParentException.
			OnFirstTimeAttachedToBuilding((MetrologyBuilding)building);
			// Set only after the setup returns, so if setup throws the flag stays false and the
			// next attach tries again.
			HasBeenAttachedToBuilding = true;
		}
	}

	/// <summary>
	/// A function to handle things that only need to be done 1 time regardless of when this toy has been loaded in any building
	/// </summary>
	protected void OnFirstTimeAttachedToBuilding(MetrologyBuilding metroBuilding)
	{
		if(metroBuilding == null)
		{
			throw new NotAttachedToParentException();
		}
		
		// Ask if this object wants some default tolerances and give them if it does.
		if (this is ISetupTolerances iSetupTolerances)
		{
			SetupDefaultTolerances(iSetupTolerances, metroBuilding);
		}
		
	}

	protected void SetupDefaultTolerances(ISetupTolerances s, MetrologyBuilding building)
	{
		IDefaultTolerances dt = GetDefaultTolerances(building);
		s.SetupTolerances(dt);
	}

	protected IDefaultTolerances GetDefaultTolerances(MetrologyBuilding bld)
	{
		if (bld == null)
		{
			throw new NotAttachedToParentException();
		}
		return (bld.SettingsBucket.DefaultTolerances);
	}

	public virtual bool Simulated { get => false; set { } }

	/// <summary>
	/// Determines whether this toy can be derived (at any depth) from a simulated measurement process.
	/// This includes simulated physical toys (<see cref="MetrologyBuildingToy.Simulated"/>), constructions or blends (via their direct nominal/actual inputs),
	/// and composite node processing toys (via their exposed child toys or drillable containers).
	/// </summary>
	/// <returns><c>true</c> if any traversed descendant is simulated; otherwise, <c>false</c>.</returns>
	public bool HasDependencyOnSimulatedMeasurements()
	{
		var visitedToys = new HashSet<MetrologyBuildingToy>();
		return HasDependencyOnSimulatedMeasurementsInternal(visitedToys);
	}

	private bool HasDependencyOnSimulatedMeasurementsInternal(HashSet<MetrologyBuildingToy> visitedToys)
	{
		// The visited set stops cycles and repeated work; a toy seen earlier reports false here
		// because its answer was already counted on the first visit.
		if (!visitedToys.Add(this))
			return false;

		if (Simulated)
			return true;

		// An output defers wholly to the computable that produced it and never checks its own
		// children or inputs.
		if (this is ICanBeComputableOutput output && output.MyComputable is MetrologyBuildingToy computableMetroToy)
			return computableMetroToy.HasDependencyOnSimulatedMeasurementsInternal(visitedToys);

		// A Node can have children as outputs or composite inputs,
		// so I need to determine if it is a composite or not to decide which approach to use.
		if (this is IDrillableContainer)
		{
			foreach (var child in GetChildToysAndDrillContainers())
			{
				if (child is MetrologyBuildingToy metroChild && metroChild.HasDependencyOnSimulatedMeasurementsInternal(visitedToys))
					return true;
			}
		}

		// A drillable container with no simulated child still goes on to its outputs and inputs
		// when it is also a computable.
		if (this is not IComputable computable)
			return false;

		//checks direct outputs for simulated toys
		foreach (var output2 in computable.GetOutputs())
		{
			// Outputs are only tested for their own Simulated flag and not followed, so the search
			// never travels downstream.
			if (output2 is PhysicalToy { Simulated: true })
				return true;
		}

		foreach (var input in computable.GetInputs())
		{
			if (input is MetrologyBuildingToy metroInput && metroInput.HasDependencyOnSimulatedMeasurementsInternal(visitedToys))
				return true;
		}

		return false;
	}


	public List<CloudWithInputs> GetCloudsWeClip()
	{
		var l = GetTypesInPathsToRoot<CloudWithInputs>();

		// Iterating backwards keeps the remaining indices valid as FastRemove changes the list.
		for (int i = l.Count - 1; i >= 0; i--)
		{
			// Only clouds whose clipping plane bucket holds this toy at some depth are kept.
			if (!l[i].GetClippingPlaneBucket().GetDescendentToysOfType<Toy>().Contains(this))
				l.FastRemove(i);
		}

		return l;

	}

	/// <summary>
	/// Returns a tuple of (EarliestObservation, LatestObservation)
	/// </summary>
	public (Observation earliest, Observation latest) GetEarliestAndLatestDescendentObservation()
	{
		HashSet<Observation> obs = GetDescendentToysOfType<Observation>();

		//although not strictly necessary, it's more efficient to look for the earliest and latest time stamp here so I don't have to sort the whole list if I don't need to
		Observation first = null;
		Observation last = null;
		foreach (var o in obs)
		{
			// With no observations both results stay null; if several share the extreme timestamp
			// the first one reached is kept, so ties follow set order.
			if (first == null || o.TimeStamp < first.TimeStamp)
				first = o;

			if (last == null || o.TimeStamp > last.TimeStamp)
				last = o;
		}

		return (first, last);
	}

	public virtual bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
	{
		// Outputs report the contributors of their computable, so callers can start from any
		// output.
		if (this is ICanBeComputableOutput output && output.MyComputable is MetrologyBuildingToy metroComputable)
		{
			return metroComputable.GatherContributors(set, context);
		}

		if (this is IDrillableContainer)
		{
			var children = GetChildToysOfTypeAndDrillContainers<MetrologyBuildingToy>();
			foreach (var child in children)
			{
				child.GatherContributors(set, context);
			}

			// A container returns true even when it has no children, and its children's results
			// are ignored.
			return true;
		}
		return false;
	}

	protected HashSet<MetrologyBuildingToy> GetMeasuredToysInternal()
	{
		HashSet<MetrologyBuildingToy> set = new HashSet<MetrologyBuildingToy>();
		RecursionSafetyFast rec = new RecursionSafetyFast();
		AppendMeasuredToys(set, rec);
		return set;
	}

	protected virtual void AppendMeasuredToys(HashSet<MetrologyBuildingToy> measuredToys, RecursionSafetyFast recursionSafety)
	{
		// A toy already on the path returns here without being popped.
		if (recursionSafety.HaveBeenHereBefore(this))
			return;

		if (this is IComputable computable)
		{
			// A computable walks only inputs that are drillable containers, never its own
			// children.
			foreach (var input in computable.GetInputs().Where(input => input is IDrillableContainer).OfType<MetrologyBuildingToy>())
			{
				input.AppendMeasuredToys(measuredToys, recursionSafety);
			}
			// Returns before the Pop below, so a computable stays marked for the rest of this
			// traversal.
			return;
		}
		else
		{
			foreach (var child in GetChildToysOfTypeAndDrillContainers<MetrologyBuildingToy>())
			{
				child.AppendMeasuredToys(measuredToys, recursionSafety);
			}
		}
		recursionSafety.Pop(this);
	}

	/// <summary>
	/// main use is to move garbage clouds before adding them to the building.
	/// </summary>
	public virtual bool TransformToy(NScalingTransform deltaTransInWorld)
	{
		return false;
	}


    public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
    {
        // Slots tied to the owner put this toy's name in front, for example "Bracket" with Actual
        // gives "Bracket " plus the localized Actual text; shared group slots use the bare
        // localized text.
        string name = pc switch
        {
            PrescribedChild.Automeasure => Strings.Automeasure,
            PrescribedChild.Actual => Name + " " + Strings.Actual,
            PrescribedChild.BestFitPointsCloud => Name + " " + Strings.BestFitPoints_Cloud,
            PrescribedChild.CardinalPoints => Strings.Cardinal_Points,
            PrescribedChild.CreatedPrimaryEndPoint => Name + " " + Strings.End_Point_A,
            PrescribedChild.CreatedSecondaryEndPoint => Name + " " + Strings.End_Point_B,
            PrescribedChild.CreatedObjectMidPoint => Name + " " + Strings.Object_Mid_Point,
            PrescribedChild.Clipping => Strings.Clipping,
            PrescribedChild.CloudSlice => Name + " " + Strings.Cloud_Slice,
            PrescribedChild.ErrorCloud => Name + " " + Strings.Error_Cloud,
            PrescribedChild.ErrorMesh => Name + " " + Strings.Error_Mesh,
            PrescribedChild.ComputedNominal => Name + " " + Strings.Computed_Nominal,
            PrescribedChild.Contributors => Strings.Contributors,
            PrescribedChild.Dimensions => Strings.Dimensions,
            PrescribedChild.DimensionX => Name + " X",
            PrescribedChild.DimensionY => Name + " Y",
            PrescribedChild.DimensionZ => Name + " Z",
            PrescribedChild.DimensionXY => Name + " XY",
            PrescribedChild.DimensionXZ => Name + " XZ",
            PrescribedChild.DimensionYZ => Name + " YZ",
            PrescribedChild.Dimension3D => Name + " 3D",
            PrescribedChild.DirectionFeatures => Strings.Direction_Features,
            PrescribedChild.ExtractionCloud => Name + " " + Strings.Extraction_Cloud,
            PrescribedChild.FilterData => Name + " " + Strings.Surface_Filter,
            PrescribedChild.ExtractionMesh => Name + " " + Strings.Extraction_Mesh,
            PrescribedChild.Features => Strings.Features,
            PrescribedChild.FilteredCloud => Name + " " + Strings.Filtered_Cloud,
            PrescribedChild.FilterGeometry => Name + " " + Strings.Filter_Geometry,
            PrescribedChild.FinalMesh => Name + " " + Strings.Final_Mesh,
            PrescribedChild.FirstPad => Strings.First_Pad,
            PrescribedChild.Fixed => Strings.Fixed,
            PrescribedChild.FirstPadCriticalPoint => Strings.First_Pad_Critical_Point,
            PrescribedChild.FirstPadFilteredCloud => Strings.First_Pad_Filtered_Cloud,
            PrescribedChild.Frame => Name + " " + Strings.Frame,
            PrescribedChild.GDTChecks => Strings.GDT_Checks,
            PrescribedChild.GridCloud => Strings.Grid_Cloud,
            PrescribedChild.GuidePoints => Strings.Guide_Points,
            PrescribedChild.Hidden => Strings.Hidden,
            PrescribedChild.Input => Strings.Input,
            PrescribedChild.InputBucket_AutoMeasurePoints => Strings.Automeasure,
            PrescribedChild.InputBucket_InclusionPoints => Strings.Perimeters,
            PrescribedChild.InputBucket_Instrument => Strings.Instrument,
            PrescribedChild.InputBucket_ScanInstructions => Strings.Scan_Instruction,
            PrescribedChild.InputBucket_ScanInstructionSets => Strings.Scan_Instruction,
            PrescribedChild.InstrumentsOld => Strings.Instruments,
            PrescribedChild.Instruments => Strings.Instruments,
            PrescribedChild.Mesh => Name + " " + Strings.Mesh,
            PrescribedChild.Moving => Strings.Moving,
            PrescribedChild.Nominal => Name + " " + Strings.Nominal,
            PrescribedChild.Options => Strings.Options,
            PrescribedChild.Origin => Strings.Origin,
            PrescribedChild.Perimeters => Strings.Perimeters,
            PrescribedChild.Planes => Strings.Cut_Planes,
            PrescribedChild.Points => Strings.Points,
            PrescribedChild.QuickMesh => Name + " " + Strings.Quick_Mesh,
            PrescribedChild.PrimaryAxis => Strings.Primary_Axis,
            PrescribedChild.PrimaryDatums => Strings.Primary_Datums,
            PrescribedChild.Reference => Strings.Reference,
            PrescribedChild.Relationships => Strings.Relationships,
            PrescribedChild.RingBandCloud => Name + " " + Strings.RingBand_Cloud,
            PrescribedChild.ScanInstruction => Strings.Scan_Instruction,
            PrescribedChild.ScanInstructionsOld => Strings.Scan_Instruction,
            PrescribedChild.SecondaryAxis => Strings.Secondary_Axis,
            PrescribedChild.SecondaryDatums => Strings.Secondary_Datums,
            PrescribedChild.SecondPad => Strings.Second_Pad,
            PrescribedChild.SecondPadCriticalPoint => Strings.Second_Pad_Critical_Point,
            PrescribedChild.SecondPadFilteredCloud => Strings.Second_Pad_Filtered_Cloud,
            PrescribedChild.Shown => Strings.Shown,
            PrescribedChild.Statistics => Strings.Statistics,
            PrescribedChild.TertiaryDatums => Strings.Tertiary_Datums,
            PrescribedChild.VectorGroup => Name + " " + Strings.Vector_Group,
            PrescribedChild.NominalAxisWithActualCenterResultants => Name + " " + Strings.Nominal_Axis_to_Actual_Center,
            PrescribedChild.NominalCenterWithActualCenterResultants => Name + " " + Strings.Nominal_Center_to_Actual_Center,
            PrescribedChild.VertexCloud => Name + " " + Strings.Vertex_Cloud,
            PrescribedChild.VoxelReducedCloud => Name + " " + Strings.Voxel_Cloud,
            PrescribedChild.OutputChild => Name + " " + Strings.Output,
            _ => base.GetDefaultNameForPrescribedChild(pc)
        };

        return name;
    }




}
}
