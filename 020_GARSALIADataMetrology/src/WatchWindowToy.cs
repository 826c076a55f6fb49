/*
 * Watch-window element that owns a reference bucket of projection targets plus optional instrument
 * and frame-of-reference slots. GetProjectionTargets gathers targets from the reference bucket and
 * drops points that also appear inside a point group listed there. FilterValidProjectionTargets
 * then removes physical targets not marked valid. Setting a null instrument or frame removes that
 * slot from the building, and MakeRequiredChildren guarantees that the reference bucket exists.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("WatchWindowToy", 3)]
public class WatchWindowToy : MetrologyBuildingToy, IDirtManagement
{
    #region Construction / Destruction / Copy

    public WatchWindowToy()
        : base()
    {

    }
    #endregion

    #region Serialization

    protected WatchWindowToy(BlurSerializer s) : base(s)
    {
        // Older files carry retired values that are read and discarded: a bool and a string in
        // schema 0, and a bool in schema 2. Schema 3 holds only Dirty, matching Serialize.
        var schema = s.GetSavedSchema(typeof(WatchWindowToy));
        if (schema < 1)
            s.ReadBool();       //  was: _previousTouchstonePositionNeedsCalc

        Dirty = s.ReadBool();

        if (schema < 1)
            s.ReadString();     //  Was: _previousTransform

        if (schema == 2)
            s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Dirty);
    }
    #endregion

    #region IComputable Members

    public bool Dirty { get; set; }

    public List<IProjectionTarget> GetProjectionTargets()
    {
        // Locks on this instance, so concurrent callers build the list one at a time.
        lock (this)
        {
            InputBucket referenceBucket = GetReferenceBucket();

            // Returns null, not an empty list, when the reference bucket has not been created.
            if (referenceBucket == null)
                return null;

            var childTargets = referenceBucket.GetChildToysOfTypeAndDrillContainers<IProjectionTarget>().OfType<Toy>().ToList();
        
		    PruneChildrenWithPointGroupAncestorInList(childTargets);
            return childTargets.OfType<IProjectionTarget>().ToList();
        }
    }

    /// <summary>
    /// Exclude points nested in a PointGroup from being WatchWindow projection targets
    /// </summary>
    /// <param name="toys">loop on this list, removing items that are not valid projection targets (validity determined by physical backing)</param>
    private void PruneChildrenWithPointGroupAncestorInList(List<Toy> toys)
    {
        // Collects every point found beneath any point group in the list, containers included. A
        // point listed both on its own and inside a group is kept only as part of the group.
        HashSet<PointToyBase> encompassedByGroup = new (toys.OfType<PointGroupToy>().SelectMany(pg => pg.GetChildToysOfTypeAndDrillContainers<PointToyBase>()));

        // Loop in reverse, so indexes remain valid after removal.
        for (int i = toys.Count - 1; i >= 0; --i)
        {
            // Using "toys[i] is PointToyBase" cast (not .OfType where static types used),
            // since PointToyBase is a subset of IProjectionTarget.
            if ((toys[i] is PointToyBase) && encompassedByGroup.Contains(toys[i] as PointToyBase))
                toys.FastRemove(i);
        }
    }

    public List<IProjectionTarget> FilterValidProjectionTargets(IList<IProjectionTarget> allTargets)
    {
        // Targets that are not a PhysicalToy always pass; physical ones pass only when Valid is
        // true.
        bool IsValidProjectionTarget(IProjectionTarget target) => target is not PhysicalToy pt || pt.Valid;
        
        return allTargets.Where(IsValidProjectionTarget).ToList();
    }

    #endregion

    #region Management of Prescribed Children

    public InputBucket GetReferenceBucketOrAdd()
    {
        // Creates the reference bucket when it is missing.
        return GetPrescribedChildsToyOrAdd(PrescribedChild.ReferenceBucket) as InputBucket;
    }

    public InputBucket GetReferenceBucket()
    {
        return GetPrescribedChildsToy(PrescribedChild.ReferenceBucket) as InputBucket;
    }

    public void SetFrameOfReference(FrameToy frameOfRef)
    {
        if (frameOfRef == null)
        {
            RemoveFrameOfReference();
            return;
        }

        // Creates the frame cubby when missing, puts the frame in it and marks the cubby dirty.
        Cubby cubby = GetPrescribedChildOrAdd(PrescribedChild.FrameOfReference);
        cubby.ReplaceToy(frameOfRef, true);
        cubby.MarkDirty();
    }


    public FrameToy GetFrameOfReference()
    {
        return GetPrescribedChildsToy(PrescribedChild.FrameOfReference) as FrameToy;
    }

    void RemoveFrameOfReference()
    {
        var building = GetBuilding();
        // Does nothing when this toy is not in a building or the slot was never created.
        if (building == null)
            return;

        Cubby cubby = GetPrescribedChild(PrescribedChild.FrameOfReference);
        if (cubby == null)
            return;

        building.RemoveCubby(cubby);
    }
    #endregion

    #region Instrument

    /// <summary>
    /// Sets a new instrument to be used by WatchWindow
    /// </summary>
    /// <param name="inst">
    /// The instrument to use
    /// </param>
    public void SetInstrument(Instrument inst)
    {
        if (inst == null)
        {
            RemoveInstrument();
            return;
        }
        // Same pattern as the frame: create the slot if missing, replace its toy and mark it
        // dirty.
        Cubby cubby = GetPrescribedChildOrAdd(PrescribedChild.MeasurementInstrument);
        cubby.ReplaceToy(inst, true);
        cubby.MarkDirty();
    }

    public Instrument GetInstrument()
    {
        return GetPrescribedChildsToy(PrescribedChild.MeasurementInstrument) as Instrument;
    }

    void RemoveInstrument()
    {
        var building = GetBuilding();
        if (building == null)
            return;

        Cubby cubby = GetPrescribedChild(PrescribedChild.MeasurementInstrument);
        if (cubby == null)
            return;

        building.RemoveCubby(cubby);
    }
    #endregion

    #region Prescribed Children Management
    public override Cubby MakePrescribedChild( PrescribedChild pc )
    {
        switch( pc )
        {
            case PrescribedChild.ReferenceBucket:
                // The reference bucket is a real InputBucket, while the instrument and frame slots
                // start as empty cubbies that the setters fill.
                return AddPrescribedChild( new InputBucket(), pc );
            case PrescribedChild.MeasurementInstrument:
            case PrescribedChild.FrameOfReference:
                return AddEmptyPrescribedCubby( pc );
        }
        return base.MakePrescribedChild( pc );
    }

    public override void MakeRequiredChildren()
    {
        // Only the reference bucket is added here, before the base's own required children.
        this.GetReferenceBucketOrAdd();
        base.MakeRequiredChildren();
    }
    #endregion
}
