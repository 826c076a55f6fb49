using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Extensions;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Snapshot of the signed error values of a vector group; Count and the four magnitudes are
    /// stored together so a reload restores them without recomputing.
    /// </summary>
    [Blur("VectorErrorStatistics", 0)]
    public class VectorErrorStatistics : IBlurSerializable
    {
        public int Count { get; set; }
        public double? MinMagnitude { get; set; }
        public double? MaxMagnitude { get; set; }
        public double? MaxAbsMagnitude { get; set; }
        public double? RMSMagnitude { get; set; }

        /// <summary>
        /// Field order here must match the reading constructor exactly; the magnitudes are written
        /// as nullable so an empty group round-trips as null rather than zero.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(this.Count);
            s.Write(this.MinMagnitude);
            s.Write(this.MaxMagnitude);
            s.Write(this.MaxAbsMagnitude);
            s.Write(this.RMSMagnitude);
        }

        protected VectorErrorStatistics(BlurSerializer s)
        {
            this.Count = s.ReadInt();
            this.MinMagnitude = s.ReadNullable<double>();
            this.MaxMagnitude = s.ReadNullable<double>();
            this.MaxAbsMagnitude = s.ReadNullable<double>();
            this.RMSMagnitude = s.ReadNullable<double>();
        }


        public VectorErrorStatistics()
        {

        }

        public VectorErrorStatistics(IList<double> errors)
        {
            this.Compute(errors);
        }

        public void Compute(IList<double> errors)
        {
            if (errors == null || errors.Count == 0)
            {

                // Empty or null input leaves every magnitude null so callers can tell "no data"
                // from a real zero error; Count is left at whatever it already held.
                this.RMSMagnitude = this.MaxAbsMagnitude = this.MaxMagnitude = this.MinMagnitude = null;
                return;
            }

            this.Count = errors.Count;


            // Min and Max run on signed values, so MinMagnitude is usually negative; MaxAbs is the
            // one to use for a tolerance check, e.g. errors -0.3 and 0.2 give Min -0.3, Max 0.2,
            // MaxAbs 0.3.
            this.MinMagnitude = errors.Min();
            this.MaxMagnitude = errors.Max();
            this.MaxAbsMagnitude = errors.MaxAbs();
            this.RMSMagnitude = errors.RMS();
        }

        public override string ToString()
        {
            return $"VectorErrorStats: Count {Count}, MaxAbs {MaxAbsMagnitude}, RMS {RMSMagnitude}";
        }
    }


    /// <summary>
    /// Represents a single vector/vector item in a group of vectors. 
    /// 
    ///  The Origin and the delta represent the vector in space.
    ///  (note that this is different from an NVector3f vector - we need the vector to explicitly have it's base pt origin)
    /// </summary>
    [Blur("VectorGroupItem", 1)]
    public partial class VectorGroupItem : IBlurSerializable
    {
        //vector and origin together make the Vector3f. Maintained as a Vector and a point (origin) separately.
        public NVector3 Origin { get; set; }
        public NVector3 Delta { get; set; }

        /// <summary>
        /// dist to sgn computation for features like circles and spheres where the 
        ///          normal needs to be considered when sign
        ///          is calculated
        /// </summary>
        public bool IsDeltaPositive { get; set; }

        /// <summary>
        /// The the VectorGroupItems are generated from measurements and frequently need references to
        /// the originating measurements, a reference to which is contained in "SourceEntity".
        /// </summary>
        public object SourceEntity { get; set; }

        /// <summary>
        /// Streams BlurNet fields to/from data.
        /// </summary>
        /// <param name="s">Serializer instance.</param>
        public void Serialize(BlurSerializer s)
        {
            s.Write(this.Origin);
            s.Write(this.Delta);

            s.Write(this.IsDeltaPositive);
            // SourceEntity is written through the serializable interface, so it has to implement
            // it to be stored with the item.
            s.Write((IBlurSerializable)this.SourceEntity);
        }

        protected VectorGroupItem(BlurSerializer s)
            : base()
        {
            // The saved schema decides the vector encoding, so files written before schema 1 still
            // load.
            int schema = s.GetSavedSchema<VectorGroupItem>(this);
            //legacy: schema 0 stored Origin and Delta in the legacy vector format.
            if (schema < 1)
            {
                this.Origin = NVector3.ReadLegacyVector(s);
                this.Delta = NVector3.ReadLegacyVector(s);
            }
            else
            {
                this.Origin = s.Read<NVector3>();
                this.Delta = s.Read<NVector3>();
            }

            this.IsDeltaPositive = s.ReadBool();
            this.SourceEntity = s.ReadObject();
        }

        public VectorGroupItem()
        {
        }

        public VectorGroupItem (VectorGroupItem source)
        {
            // Shallow copy: SourceEntity is shared with the source item, not duplicated.
            this.Origin = source.Origin;
            this.Delta = source.Delta;
            this.IsDeltaPositive = source.IsDeltaPositive;
            this.SourceEntity = source.SourceEntity;
        }

        public VectorGroupItem( NVector3 projectedPt, NVector3 probeSfcPt, double error)
        {
            this.Set(projectedPt, probeSfcPt, error);
        }

        public VectorGroupItem(ProbeOffsetCompensationResult compResult)
        {
            this.Set(compResult.projectedPoint, compResult.probeSufacePoint, compResult.signedDistance);
        }
        /// <summary>
        /// Delta length is always non-negative, so the sign comes only from IsDeltaPositive; a
        /// delta of length 0.5 with the flag false gives -0.5.
        /// </summary>
        public double GetSignedMagnitude()
        {
            double error = this.GetMagnitude();
            if (!this.IsDeltaPositive) error = -error;
            return error;
        }
        public double GetMagnitude()
        {
             return this.Delta.Length();
        }

        /// <summary>
        /// Origin is a point and takes the full transform; Delta is a direction and takes only the
        /// rotation part, so translation never changes an error magnitude.
        /// </summary>
        public void TransformItem(NScalingTransform deltaTrans)
        {

            this.Origin = deltaTrans * this.Origin;
            this.Delta = deltaTrans.MultiplyRot(this.Delta);

        }



    }

    /// <summary>
    /// A base class for toys which have 3D vectors that represent points, normals, or some other geometric concept
    /// VectorGroupToys do not get used as measurement geometry (like a box or a cylinder would) but rather they are meant for
    /// the following purposes:
    /// 1) as an output toy from a measure and a 3d projection, which represent vectors that those measures or projections use
    /// in measuring. These are typically unoriented and drawn as points in a scatter plot and colorized heatmap localized using the colors
    /// that correspond to the measured scalar magnitude of the measurement.
    /// 2) as an intermediate computable.
    /// </summary>
    [Blur("VectorGroupToy", 3)]
    public class VectorGroupToy : MetrologyBuildingToy, IRegionalValues, ICalloutTarget, ICanBeComputableOutput, IToyWithToleranceDeviation, IHaveColorizableData
    {
        [Obsolete]
        bool _needToDetermineRole;


        private ErrorSet lastErrorSet;

        // Cache field for ComputeStatistics
        private VectorErrorStatistics _stats;

        #region ToyNameStuff

        public override string DescriptiveName
        {
            get
            {
                return Strings.Vector_Group;
            }
        }
        #endregion

        #region Serialize/Deserialize

        /// <summary>
        /// Streams this toy's fields to a data stream.
        /// </summary>
        /// <param name="s">The BlurNet data target.</param>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(MyComputable);
            s.Write(valid);
            s.WriteObjects<VectorGroupItem>(vectorList);
            s.Write(_revisionLevel);
            s.Write(lastErrorSet);
            s.Write(Role);
            s.Write(Dirty);
        }

        bool valid = true;

        readonly GarsaliaThreadSafeList<VectorGroupItem> vectorList = new GarsaliaThreadSafeList<VectorGroupItem>();

        long _revisionLevel = 1;

        protected VectorGroupToy(BlurSerializer s)
            : base(s)
        {
            // The schema is read before any field so the later branches can skip or add fields
            // that older files store differently.
            int savedSchema = s.GetSavedSchema(typeof(VectorGroupToy));;
            this.MyComputable = (IComputable)s.ReadObject();
            valid = s.ReadBool();
            vectorList = s.ReadGarsaliaThreadSafeObjectList<VectorGroupItem>();
            _revisionLevel = s.ReadLong();
            lastErrorSet = (ErrorSet)s.ReadObject();
            // Files before schema 3 held the computable a second time at this position; it must be
            // read here to keep the stream aligned, and the later copy wins.
            if (savedSchema < 3)
            {
                this.MyComputable = (IComputable)s.ReadObject();
            }

            // Schema 0 did not store a role, so it is worked out from the holder once the toy is
            // attached to a building.
            _needToDetermineRole = s.GetSavedSchema<VectorGroupToy>(this) < 1;
            if (!_needToDetermineRole)
                Role = s.Read<PrescribedChild>();

            // Dirty was added in schema 2; older files leave it at its default false.
            if (savedSchema >= 2)
            {
                Dirty = s.ReadBool();
            }
        }
        #endregion

        public override void OnToyAttachedToBuilding(Building building)
        {
            base.OnToyAttachedToBuilding(building);
            //if we need to determine the parent cubby role, we can do that once we're attached to the site. 
            TryToDetermineRole();
        }
        [Obsolete]
        public void TryToDetermineRole()
        {
            // GetFirstHolderOfMe is used without a null check, so this must only run once the toy
            // has a holder.
            if (_needToDetermineRole)
            {
                var cubby = GetFirstHolderOfMe();
                this.Role = cubby.ChildTag;
                this._needToDetermineRole = false;

            }
        }

        #region Exposed properties

        /// <summary>
        /// Are our object possessions actually up-to-date with reality?
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }

        /// <summary>
        /// Constructor that builds us for a specific prescribed task.
        /// </summary>
        /// <param name="role">Our provided purpose.</param>
        public VectorGroupToy(PrescribedChild role)
            : base()
        {
            Role = role;
        }

        public bool Dirty { get; set; }

        public override bool CanBeDuplicatedByUser
        {
            get
            {
                return false;
            }
        }

        public override bool CanBeDuplicatedAsChild
        {
            get
            {
                return true;
            }
        }

        public IComputable MyComputable { get; set; }

        public PrescribedChild Role { get; private set; }

        /// <summary>
        /// Our list of vectors.
        /// </summary>
        public GarsaliaThreadSafeList<VectorGroupItem> Vectors
        {
            get
            {
                return vectorList;
            }
        }
        #endregion


        public bool CanHaveRegionalValues()
        {
            return true;
        }

        public List<double> GetRegionalValues(NVector3 center, double radius)
        {
            double rad2 = radius * radius;

            // Comparing squared distances avoids a square root per point; a point exactly on the
            // radius is included.
            return vectorList.Where(vectorGroupItem => vectorGroupItem.Origin.SquaredDistance(ref center) <= rad2).Select(vectorGroupItem => vectorGroupItem.GetSignedMagnitude()).ToList();
        }

        public List<NVector3>? GetRegionalDeltaVectors(NVector3 center, double radius)
        {
            return (this.MyComputable as IComputeRegionalValuesOutput)?.GetDeltasForRegion(center, radius);
        }

        public (bool X, bool Y, bool Z) GetComponentsInUse()
        {
            // Without a regional-values computable, all three axes are reported as in use.
            return (this.MyComputable as IComputeRegionalValuesOutput)?.GetComponentsInUse() ?? (true, true, true);
        }

        public List<VectorGroupItem> VectorsWorstSubset(int desiredCount)
        {
            // Invalid deltas are ordered as 0 so they sort last instead of throwing; the list is
            // sorted largest unsigned length first.
            var bad = from vector in vectorList orderby !vector.Delta.IsValid() ? 0 : vector.Delta.Length() descending select vector;
            return bad.Take(desiredCount).ToList();
        }

        public StatisticsDouble ComputeRegionalValueStatistics()
        {
            if (!CanHaveRegionalValues()) return null;

            return new StatisticsDouble(GetSignedMagnitudes());
        }

        public void SetVectors(IEnumerable<VectorGroupItem> replacementVectors)
        {
            vectorList.ReplaceWith(replacementVectors);
            OnVectorsChanged();
        }


        /// <summary>
        /// This must be called after the vector group items are changed. Events or just recomputing should be put here.
        /// </summary>
        public void OnVectorsChanged()
        {
            // Every cached value derived from the vectors is dropped and the revision bumped, so
            // readers of LastErrorSet, ComputeStatistics and callouts rebuild from the new data.
            lastErrorSet = null;
            _stats = null;
            MarkRevision();
            this.ClearMyCalloutsCaches();
        }


        public override bool TransformToy(NScalingTransform deltaTransInWorld)
        {
            // Items are changed in place, so the cache reset below is needed afterwards.
            foreach (VectorGroupItem item in this.Vectors)
            {
                item.TransformItem(deltaTransInWorld);
            }

            OnVectorsChanged();
            return true;
        }

        /// <summary>
        /// returns the indices of the minimum and maximum signed magnitudes among the candidates
        /// </summary>
        public static (int MinIndex, int MaxIndex) GetMinMaxVectors(List<VectorGroupItem> candidates)
        {
            // An empty list returns (-1, -1), which callers must check before indexing.
            if (candidates.Count < 1)
                return (-1, -1);

            int minIndex = 0;
            int maxIndex = 0;

            double minMag = candidates[0].GetSignedMagnitude();
            double maxMag = minMag;

            for (int i = 1; i < candidates.Count; i++)
            {
                double mag = candidates[i].GetSignedMagnitude();
                // The else means one value can only update one side; since both start at item 0,
                // the min and max still come out correct.
                if (mag < minMag)
                {
                    minIndex = i;
                    minMag = mag;
                }
                else if (mag > maxMag)
                {
                    maxIndex = i;
                    maxMag = mag;
                }
            }
            return (minIndex, maxIndex);
        }

        /// <summary>
        /// This is the error set that will be used locally in the alignment system: 
        /// </summary>
        public ErrorSet LastErrorSet
        {
            get
            {
                // Built lazily and kept until OnVectorsChanged clears it, so a change made without
                // that call leaves a stale set.
                if (this.lastErrorSet == null)
                    this.lastErrorSet = this.GetErrorSet();

                return this.lastErrorSet;
            }
        }

        /// <summary>
        /// returns just the magnitudes of the vectors in the group
        /// </summary>
        public List<double> GetSignedMagnitudes()
        {
            return this.Vectors.Select(vectorGroupItem => vectorGroupItem.GetSignedMagnitude()).ToList();
        }

        /// <summary>
        /// returns the source entities of the vectors in the group
        /// </summary>
        public List<object> GetSourceEntities()
        {
            return this.Vectors.Select(vectorGroupItem => vectorGroupItem.SourceEntity).ToList();
        }

        /// <summary>
        /// This hook for computing vector statistics might eventually want to use its own stat module
        /// Some clarification: This is a VectorGroup class containing a collection of vectors. As a collection/group, we can request statistics from it.
        /// A VectorGroup might contain a single vector, so the statistics could be on the single vector
        /// Statistics could also be on a collection - maybe N vectors have be projected from a point cloud onto a geometry and you want the average
        /// </summary>
        public VectorErrorStatistics ComputeStatistics()
        {
          
            // First, compute the cache, if it is dirty
            if (_stats == null)
            {
                var errors = this.GetSignedMagnitudes();

                _stats = new VectorErrorStatistics(errors);
            }

            return _stats;
        }

        public ErrorSet GetErrorSet()
        {
            ErrorSet errorSet = new ErrorSet();

            foreach (var vectorGroupItem in this.Vectors)
            {
                if (vectorGroupItem != null)
                {
                    // Items whose source is not a named toy fall back to the name "VG"; null items
                    // are skipped.
                    string val = (vectorGroupItem.SourceEntity as Toy)?.Name;
                    ErrorItem errorVec = new ErrorItem() { Name = val ?? "VG", Value = vectorGroupItem.GetSignedMagnitude(), SourceEntity = vectorGroupItem.SourceEntity };
                    errorSet.ErrorList.Add(errorVec);
                }
            }

            return errorSet;
        }

        /// <summary>
        /// Removes all vectors contained within this VectorGroupToy.
        /// </summary>
        public void Clear()
        {
            this.vectorList.Clear();
            OnVectorsChanged();
        }

        public void MarkRevision()
        {
            // Interlocked keeps the counter consistent when vectors are changed from several
            // threads.
            Interlocked.Increment(ref _revisionLevel);
        }

        public long RevisionLevel => Interlocked.Read(ref _revisionLevel);


        //v Tolerances

        public ISetToleranceDeviation GetTolerance() => GetToleranceFromParent();

        ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance() => GetTolerance();

        ISetToleranceDeviation GetToleranceFromParent()
        {
            // A construction parent supplies or creates a tolerance first; only without one is the
            // holder chain searched, and if both fail this throws.
            var construction = GetParentConstruction(out var bld);
            if (construction != null)
            {
                return GetToleranceFromConstructionParent(construction, bld!);
            }

            //First, see if we can just find a prescribed tolerance.
            var hasTol = OutputToyToleranceHelper.GetParentWhoHasTolerance<VectorGroupToy>(this);
            if (hasTol != null) return hasTol.GetTolerance();
            throw new InvalidOperationException("No tolerance source was found for this vector group.");
        }

        ISetToleranceDeviation GetToleranceFromConstructionParent(Construction construction, MetrologyBuilding bld)
        {
            var tag = CriteriaTagForVectorGroupType(construction!);
            return (ISetToleranceDeviation)construction!.GetOrCreateDefaultTolerance(tag, bld!.SettingsBucket.DefaultTolerances);
        }

        Construction? GetParentConstruction(out MetrologyBuilding? building)
        {
            building = null;
            if (this.MyComputable is Construction cons)
            {
                building = cons.GetMetrologyBuilding();
                if (building == null) return null;
                return cons;
            }

            return null;
        }
        /// <summary>
        /// The criteria depends on which prescribed slot of the construction holds this group: axis
        /// deviation, then center deviation, else fit error.
        /// </summary>
        Criteria CriteriaTagForVectorGroupType(Construction constructionWhoMakesMe)
        {
            if (IsVectorGroupAxisCenter(constructionWhoMakesMe))
            {
                return Criteria.DistanceToAxis;

            }
            if (IsVectorGroupCenterCenter(constructionWhoMakesMe))
            {
                return Criteria.OriginMag;
            }
            return Criteria.MaxFitError;

        }

        bool IsVectorGroupCenterCenter(Construction constructionWhoMakesMe) => constructionWhoMakesMe.GetVectorGroup(PrescribedChild.CenterDeviation) == this;

        bool IsVectorGroupAxisCenter(Construction constructionWhoMakesMe) => constructionWhoMakesMe.GetVectorGroup(PrescribedChild.AxisDeviation) == this;

        public List<double> GetAllValuesToColorize()
        {
            return GetSignedMagnitudes();
        }

    }
}
