namespace GARSALIA.Data.Metrology;

using GARSALIA.CAD;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

/// <summary>
/// The base class for any physical toy that is bounded in space by a "hard" boundary of some sort, meaning a shape, solid, or planar boundary.
/// </summary>
[Blur("PhysicalToy", 6)]
public abstract class PhysicalToy : MetrologyBuildingToy, IDirtManagement, IBlurSerializable, IObjectColor, INTransform, ICalloutTarget, ICanBeComputableOutput, IComputableTransformable, IComputable, IDuplicationPostProcessing
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PhysicalToy");

    // Serialized...
    private PhysToyMetadata _additionalData = PhysToyMetadata.Valid;
    NMesh _graphicalMesh;
    Color objectColor;
    List<string> _elementPaths;
    NTransform _initialTransform;
    Dictionary<INTransform, NTransform> _contributorTransforms;

    // end serialized objects.

    public PhysicalToy()
        : base()
    {
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="source"></param>
    protected PhysicalToy(PhysicalToy source)
    {
        this.Set(source);
    }

    protected PhysicalToy(BlurSerializer s)
        : base(s)
    {
        // Reads must follow the exact write order of Serialize, with every field gated by the
        // saved schema. Schema 6 moved the loose bools into the _additionalData byte, so the older
        // bool reads exist only for files below 6.
        int schema = s.GetSavedSchema<PhysicalToy>(this);
        this._graphicalMesh = (NMesh)(IBlurSerializable)s.ReadObject();
        
        // Not used in version 6+
        if (schema < 6)
        {
            // Schemas below 6 stored Dirty as a separate bool between the mesh and the computable.
            // It must still be read here to keep the stream aligned.
            this.Dirty = s.ReadBool();
        }

        this.MyComputable = (IComputable)s.ReadObject();
        this.objectColor = s.ReadColor();

        // Not used in version 6+.
        if (schema < 6)
        {
            // Schemas 1 to 5 stored these flags as bools. Setting them through the properties
            // folds them into _additionalData, which starts as Valid only.
            this.ShowDimensions = s.ReadBool();
            this.SetFlag(PhysToyMetadata.Valid, s.ReadBool());
            this.WasExtractedFromCad = s.ReadBool();
        }

        // Schema 1 stored paths as CADElementPath objects, and only their Path strings are kept. A
        // null list stays null. Schema 0 stored no paths at all.
        if (schema == 1)
        {
            List<CADElementPath> cadElementPaths = s.ReadObjectList<CADElementPath>();
            this._elementPaths = (cadElementPaths != null ? cadElementPaths.Select(p => p.Path).ToList() : null);
        }
        else if (schema > 1)
        {
            this._elementPaths = s.ReadObjectList<string>();
        }
        
        if (schema >= 3)
        {
            // Contributor transforms exist from schema 3 and the initial transform from schema 4.
            // Older files leave both null, and SynchronizeContributorCache rebuilds them on the
            // first compute.
            this._contributorTransforms = s.ReadDictionaryObOb<INTransform, NTransform>();
        }
        
        if (schema > 3)
        {
            this._initialTransform = (NTransform)s.ReadObject();
        }

        if (schema > 4)
        {
            // Schema 5 wrote IsFrozen as a bool before the reason string. From schema 6 it lives
            // in the flag byte.
            if (schema < 6)
            {
                this.IsFrozen = s.ReadBool();
            }

            this.InvalidComputationReason = s.ReadString();
        }

        if (schema >= 6)
        {
            // This byte replaces all the flag values set above for schema 6 and later files, so it
            // must be read last.
            this._additionalData = s.Read<PhysToyMetadata>();
            // When loading under duplication, the copy loses IsDirectlyMeasured here.
            // DuplicationPostProcessing clears it again for the same reason.
            if (s.UserInfo is GarsaliaDuplicationUserInfo)
            {
                // A duplicate is not directly measured.
                _additionalData &= ~PhysToyMetadata.IsDirectlyMeasured;
            }
        }
    }

    public abstract NTransform Transform { get; set; }

    /// <summary>
    /// The write order must match the schema 6 read path in the deserializing constructor. Any
    /// change in order or content needs a higher schema number in the Blur attribute and a new
    /// branch there.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_graphicalMesh);
        s.Write(MyComputable);
        s.Write(objectColor);
        s.WriteObjects(_elementPaths);
        s.WriteDictionaryObOb(_contributorTransforms);
        s.Write(_initialTransform);
        s.Write(InvalidComputationReason);
        s.Write(_additionalData);
    }

    /// <summary>
    /// Runs after duplication. Duplicated measurements may set the flag again later, so it is
    /// cleared here on every copy.
    /// </summary>
    public virtual void DuplicationPostProcessing(MetrologyBuildingToy sourceToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions)
    {
        // This gets overwritten by toys inside the scope of what's being duplicated if they are indeed measurements.
        // And this gets preserved to permit alignment even if the measurements aren't duplicated.
        DirectlyMeasured = false;
    }

    /// <inheritdoc/>
    public override bool Simulated
    {
        get { return ((_additionalData & PhysToyMetadata.Simulated) != 0); }
        set { SetFlag(PhysToyMetadata.Simulated, value); }
    }

    #region Properties -=-=-

    /// <summary>
    /// Indicates whether a toy was directly measured and should be included in CAD Align and Result Viewer.
    /// This is set to false by default in the constructor so that no toys are included unless explicitly set by the user.
    /// Init and Features generally aren't considered directly measured. Measured is.
    /// </summary>
    public bool DirectlyMeasured
    {
        get { return ((_additionalData & PhysToyMetadata.IsDirectlyMeasured) != 0); }
        set { SetFlag(PhysToyMetadata.IsDirectlyMeasured, value); }
    }

    public bool WasExtractedFromCad
    {
        get { return ((_additionalData & PhysToyMetadata.WasExtractedFromCad) != 0); }
        set { SetFlag(PhysToyMetadata.WasExtractedFromCad, value); }
    }

    public virtual bool Valid 
    {
        get { return ((_additionalData & PhysToyMetadata.Valid) != 0); }
        set { SetFlag(PhysToyMetadata.Valid, value); }
    }

    public bool Dirty
    {
        get { return ((_additionalData & PhysToyMetadata.Dirty) != 0); }
        set { SetFlag(PhysToyMetadata.Dirty, value); }
    }

    public bool ShowDimensions
    {
        get { return ((_additionalData & PhysToyMetadata.ShowDimensions) != 0); }
        set { SetFlag(PhysToyMetadata.ShowDimensions, value); }
    }

    /// <summary>
    /// Indicates whether a toy is frozen in place (Not computed during align). 
    /// Naturally all Simulated regions, which don't need to align, are considered frozen.
    /// </summary>
    public bool IsFrozen
    {
        get { return ((_additionalData & PhysToyMetadata.Frozen) != 0); }
        set { SetFlag(PhysToyMetadata.Frozen, value); }
    }

    /// <summary>
    /// Sets or clears a single bit and leaves the others alone. For example, with Valid|Dirty
    /// (0x18), clearing Dirty leaves 0x08.
    /// </summary>
    private void SetFlag(PhysToyMetadata flag, bool value)
    {
        if (value)
        {
            _additionalData |= flag;
        }
        else
        {
            _additionalData &= ~flag;
        }
    }

    public NMesh GraphicalMesh
    {
        get { return _graphicalMesh; }
        set { _graphicalMesh = value; }
    }

    /// <summary>
    /// This is used in serialization to point to an IComputable object, which may be the creator of this
    /// physical toy object.
    /// </summary>
    public IComputable MyComputable { get; set; }

    public string InvalidComputationReason { get; set; }

    public Color ObjectColor
    {
        get {return objectColor;}
        set { objectColor = value; }
    }

    public List<string> ElementPaths
    {
        get { return _elementPaths; }
    }

    #endregion Properties -=-=-

    #region Cloning and Pasting

    /// <summary>
    /// Copies state from a PhysicalToy source. Other Toy types get only the base copy.
    /// </summary>
    public override void Set(Toy source)
    {
        base.Set(source);

        if (source is PhysicalToy that)
        {
            // Non objects
            this.ObjectColor = that.ObjectColor;

            // Objects
            if (that._graphicalMesh != null)
            {
                this.GraphicalMesh = new NMesh(that._graphicalMesh);
            }

            // The CAD link and element paths are rebuilt, not shared. SetCadModelInfo first
            // removes any existing CAD child from this toy.
            this.SetCadModelInfo(that.GetCADToy(), that.ElementPaths?.MakeCopy());

            // Physically behave like that.
            this.SetPhysicalProperties(that);

            if (that._initialTransform != null)
            {
                _initialTransform = new NTransform(that._initialTransform);
            }

            // This is a new dictionary that shares the key and value instances with the source.
            _contributorTransforms = that._contributorTransforms?.ToDictionary(ent => ent.Key, ent => ent.Value); // No cloning required, these are all Key = INTransform, Value = NTransform

            InvalidComputationReason = that.InvalidComputationReason;
            // This overwrites every flag that the calls above set, including Valid from
            // SetPhysicalProperties, so it has to come after them.
            this._additionalData = that._additionalData; // Some portions of this will be reset depending on context.

            // Ensure we don't duplicate the isMeasurement flag. The duplication post processing will handle this.
            DirectlyMeasured = false;
        }
    }
    
    #endregion (End Cloning)

    public virtual IReadOnlyList<PrescribedChild> GetPrescribedInputs()
    {
        return PrescribedChildHelper.Contributors;
    }

    public virtual IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
    {
        return PrescribedChildHelper.None;
    }

    public virtual HashSet<Toy> GetOutputs()
    {
        return new HashSet<Toy>();
    }

    public virtual HashSet<Toy> GetInputs()
    {
        return this.DefaultInputs();
    }

    /// <summary>
    /// When the transform can be updated, it follows the contributors. The result is always null.
    /// </summary>
    public virtual string Compute(ComputeInformation a)
    {
        this.ApplyTransformIfApplicable();
        return null;
    }

    /// <summary>
    /// This ignores the supplied dictionary, updates from the contributors like Compute does, and
    /// always reports success.
    /// </summary>
    public virtual bool ComputeByOnlyTransformingIfPossible(ComputeInformation info, Dictionary<INTransform, NTransform> a)
    {
        this.ApplyTransformIfApplicable();
        return true;
    }

    private void ApplyTransformIfApplicable()
    {
        var newTransform = this.TransformIfApplicable();
        if (newTransform != null)
        {
            this.Transform = newTransform;
        }
    }

    #region CAD Model Methods -=-=-=-=-=
    
    public CADToy GetCADToy()
    {
        return this.GetPrescribedChild(PrescribedChild.CAD)?.GetToy() as CADToy;
    }

    /// <summary>
    /// The existing CAD child is always removed first, so passing a null cadToy unlinks the CAD and
    /// clears the paths.
    /// </summary>
    public void SetCadModelInfo(CADToy cadToy, List<string> theElementPaths = null)
    {
        CADAnalysisErrorCode retCode = default;
        // First remove the existing CAD model.
        this.RemoveCadToy();

        // Then, set CAD info, if we have the source toy.
        if (cadToy == null)
        {
            _elementPaths = null;
            return;
        }

        Cubby cubby = this.MakePrescribedChild(PrescribedChild.CAD);

        // For surface geometry or CAD features that have paths, only those faces are attached, as
        // their own subset model. Other toys keep the full model and the raw paths.
        if (theElementPaths != null && theElementPaths.Any() && (this.GetGeometry() is ISurfaceGeometry || this is CADFeatureToy))
        {
            //Create a new CADModel from the provided element paths. This subset will be from the building coordinate system, and will be repositioned relative to this cad feature
            CADModel subCadModel = cadToy.Model;

            // This returns before AttachToy, so the CAD cubby made above stays empty and
            // _elementPaths is left as it was.
            if (subCadModel == null)
            {
                logger.Error("CADToy.Model was null during SetCadModelInfo. Cannot create CAD model subset.");
                return;
            }
            
            var cadEntities = new List<CADModelEntity>(theElementPaths.Count);
            foreach (string path in theElementPaths)
            {
                var entity = new CADModelEntity(subCadModel, path, CADModelEntity.EntityType.Face);
                cadEntities.Add(entity);
            }

            // Each path is treated as a face of the full model. The subset is built from those
            // faces.
            subCadModel = ProviderStubHub.CADAnalysis.CreateCADModelFromFaces(cadEntities, out retCode);
            if (subCadModel == null || retCode != CADAnalysisErrorCode.SUCCESS)
            {
                // Treat Error as a Warning and resume.
                logger.Error("Failed to create cad model subset. Will use the full CAD model for projection instead.");
                // The full model is attached below, with the raw paths kept.
                _elementPaths = theElementPaths;
            }
            else
            {
                cadToy = new CADToy(subCadModel);
                cadToy.Name = this.Name + "-Subset Cad Model";
                
                // We're now going to keep our mesh in building coordinates rather than moving each part of it around
                // unnecessarily. We still keep this around to provide coordinate transformation information.
                _elementPaths = null;
            }
        }
        else
        {
            _elementPaths = theElementPaths;
        }
             
        // The full model, or the subset built above, becomes the toy in the CAD cubby.
        cubby.AttachToy(cadToy, true);
    }

    /// <summary>
    /// If no CAD child exists, nothing happens.
    /// </summary>
    private void RemoveCadToy()
    {
        Cubby cubby = this.GetPrescribedChild(PrescribedChild.CAD);
        if (cubby == null)
        {
            return;
        }

        cubby.DetachToy(true, null, true);
        this.RemoveChild(cubby, true);
    }

    #endregion CAD Model Methods

    // Used for associating this toy with another. PointCloud every toy for example.
    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            case PrescribedChild.CAD:
                return this.AddEmptyPrescribedCubby(pc);

            case PrescribedChild.ContributorsInputBucketCubby:
                return this.AddPrescribedChild(new InputBucket(), pc, true);

            default:
                return base.MakePrescribedChild(pc);
        }
    }

    // Subclasses should override this to provide more data than just the reference to the CAD file, since that's simple.
    public virtual void SetPhysicalProperties(PhysicalToy source)
    {
        this.Valid = source.Valid;
    }

    // This is a utility property to return a single type of geometry for this Toy.
    // Some Toys will override this.

    /// <summary>
    /// Return a Geometry Object for this toy if it exists (e.g. Desire location for a hole feature)
    /// </summary>
    /// <returns></returns>
    public virtual GeometryBase GetGeometry()
    {
        return null;
    }

    #region Simulation

    /// <summary>
    /// Creates a set of simulated points and directions on any surface toy (even features, if we can) based on a given nominal coordinate system.
    /// Points are transformed by a specified transform. 
    /// This is an interplay of two transforms: A nominal transform and a transform that soley determines the displacement from nominal.
    /// For example, if we simulate a part after transforming it by an affine matrix or two (e.g. translation) and we wish to show measurements taken on a nominal part,
    /// we would provide the inverse of the applied transformation(s) in order to retrieve the nominal part, and then specify whatever transformation (if any) we wish to displace the part by randomly
    /// via an injection of some error which round trips the part into a position different from where it was in the nominal. This would generally be used for tolerance checking.
    /// </summary>
    /// <param name="measurementSpacing">Spacing to be used when simulating points (done by creating an internal image from this - selecting every n pixel depending upon value)</param>
    /// <param name="noiseMagnitude">Max error to create on each point; built on a gaussian distribution from this parameter.</param>
    /// <param name="planarOffset">Offset to apply normal to surface. Example: take CMM measurements recognizing that you use a 4mm diameter contact whose contact point is 2mm from the tip.</param>
    /// <param name="radialOffset">Offset to apply that recognizes that this surface is composed of curve (e.g. a pipe diameter). When simulating measurements this will provide the offset length in the direction of the normal.</param>
    /// <returns></returns>
    public virtual (List<NVector3>, List<NVector3>) SimulateMeasurements(
        double measurementSpacing,
        double noiseMagnitude,
        double planarOffset,
        double radialOffset)
    {
        GeometryBase geo = this.GetGeometry();
        if (geo == null)
        {
            return (null, null);
        }

        if (geo is not ISimulateMeasurements sim)
        {
            return (null, null);
        }
        else
        {
            return sim.SimulateMeasurements(measurementSpacing, noiseMagnitude, planarOffset, radialOffset);
        }
    }

    #endregion Simulation

    /// <summary>
    /// A MetrologyToy somewhere is downstream of us. If we consider ourselves a measured thing, add ourselves to the passed in map
    /// </summary>
    protected override void AppendMeasuredToys(HashSet<MetrologyBuildingToy> measuredToys, RecursionSafetyFast recursionSafety)
    {
        // Only toys whose direct contributors are all instruments add themselves. The walk stops
        // here in every case and does not go further upstream.
        if (this.IsMeasurement())
        {
            measuredToys.Add(this);
        }
        // else intentionally do not continue upstream since the measurement may have dependencies on toys other than the parents detected and may transform them
    }

    public virtual double GetAppropriateOffset(TargetOffsets offsets)
    {
        return offsets.Offset;
    }

    public virtual double? GetProximityToFeature(TargetToy target, bool useRadialOffset = false)
    {
        GeometryBase geo = this.GetGeometry();
        if (geo == null)
        {
            return null;
        }

        // Offset is the target's probe offset, radial or planar depending on the flag.
        double offset = useRadialOffset ? target.GetTargetOffsetRadial() : target.GetTargetOffset();
            
        if (!geo.ProjectPointToPrimitiveAndGetSignedDistance(target.Point, 0.0, out double distance, true))
        {
            return null;
        }

        // Gap between the unsigned distance and the offset. For example, a distance of -2.5 with
        // an offset of 2 gives 0.5.
        return Math.Abs(Math.Abs(distance) - offset);
    }

    public virtual Ray GetGuidanceVectorToNominal(TargetToy tgt)
    {
        PhysicalToy toy = this;

        // Project the point onto the theoretical surface along the reversed probing direction
        NVector3 thePoint = tgt.Point;
        NVector3 rayDir = tgt.GetProbingDirection();
        // The probe points toward the part, so the ray is reversed to search back along the
        // probing line.
        rayDir = rayDir.Reverse();

        PointAndNormal pn = toy.ProjectPoint(thePoint, rayDir.ToNVector3f());

        // No projection to the toy exists.
        if (pn == null)
        {
            return null;
        }

        // Return a vector from the point to the projection.
        return new Ray(tgt.Point, pn.point - tgt.Point);
    }

    /// <summary>
    /// Returns the plane of this toy if it is capable of making a plane from its' geometry.
    /// </summary>
    /// <returns>The plane of this toy or null</returns>
    public Plane GetPlane()
    {
        IPlanar planarGeo = this.GetGeometry() as IPlanar;
        return planarGeo?.GetPlane();
    }

    /// <summary>
    /// Only planar geometry is flipped. All other geometry is left unchanged.
    /// </summary>
    public virtual void ReverseNormalDirection()
    {
        GeometryBase geo = this.GetGeometry();
        var planarGeo = geo as IPlanar;
        if (planarGeo != null)
        {
            geo.FlipZAxisWhilePreservingXAxis();      
        }
    }

    public virtual NVector3 GetReduciblePoint()
    {
        IPointReducible ptReducible = GetGeometry() as IPointReducible;
        return ptReducible?.GetReduciblePoint() ?? NVector3.Invalid;
    }

    /// <summary>
    /// Get the direction through this geometry. Returns NVector3.Invalid if geometry doesn't exist or has no direction
    /// </summary>
    /// <returns></returns>
    public virtual NVector3 GetDirection()
    {
        IDirection dirable = GetGeometry() as IDirection;
        return dirable?.GetDirection() ?? NVector3.Invalid;
    }

    /// <summary>
    /// Get the center of this geometry. Returns NVector3.Invalid if geometry doesn't exist.
    /// </summary>
    /// <returns>the center point of this toy</returns>
    public NVector3 GetCenter()
    {
        // Length-based geometry reports its midpoint, and anything else reports its origin.
        GeometryBase geo = GetGeometry();
        var mid = geo as ILength;
        if (mid != null)
        {
            return mid.GetMidPoint();
        }

        return geo?.GetOrigin() ?? NVector3.Invalid;
    }

    public virtual void ReverseDirection()
    {
        IDirection dirable = GetGeometry() as IDirection;
        dirable?.ReverseDirection();
    }

    /// <summary>
    /// Get the position of this Toy relative to the building, and sometimes relative to a parent toy.
    /// </summary>
    /// <returns></returns>
    public virtual NVector3 GetPosition()
    {
        GeometryBase geo = GetGeometry();
        return geo?.GetOrigin() ?? NVector3.Invalid;    
    }

    public virtual Ray GetRay()
    {
        var ray = this.GetGeometry() as IRay;
        return ray?.GetRay();
    }

    /// <summary>Projects without a known direction to the instrument.</summary>
    public PointAndNormal ProjectPoint(NVector3 measuredPt) => ProjectPoint(measuredPt, NVector3f.Invalid);

    public virtual PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
    {
        // Null geometry gives a null result.
        IProjectionTarget geo = this.GetGeometry();
        return geo?.ProjectPoint(measuredPt, measuredDirPartToInst);
    }

    public virtual IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, System.Threading.CancellationToken cancelToken = default)
    {
        // As in ProjectPoint, null geometry gives a null result.
        IProjectionTarget geo = this.GetGeometry();
        return geo?.ProjectPoints(measuredPts, measuredDirsPartToInst, cancelToken);
    }

    /// <summary>
    /// Return the closest projection on the geometry of this Toy that falls within it's bounds
    /// If this is not a bounded type of object then it should behave like ProjectPoint.
    /// If it's a toy that extends into the infinite (plane, line, ray) then this should result in returning null
    /// (can't project to surface then call bounds).
    /// </summary>
    /// <param name="measuredPt"></param>
    /// <returns></returns>
    public virtual PointAndNormal ProjectPointBounded(NVector3 measuredPt)
    {
        GeometryBase geo = this.GetGeometry();
        return geo?.ProjectPointBounded(measuredPt);
    }

    public override bool TransformToy(NScalingTransform deltaTransInWorld)
    {
        GeometryBase geo = GetGeometry();
        if (geo == null)
        {
            return false;
        }

        // The delta is applied in world space by multiplying on the left of the current frame.
        geo.Frame = (NTransform)(deltaTransInWorld * geo.Frame);
        return true;
    }

    public virtual bool IsComputedOutput
    {
        get
        {
            return this.MyComputable != null;
        }
    }

    /// <summary>
    /// The transform is rounded in display units and then converted back, so rounding happens in
    /// the units the user sees.
    /// </summary>
    public virtual void Quantize(double nearestValue, DisplayConverter converter)
    {
        if (this.Transform == null)
        {
            return;
        }

        NTransform displayXform = converter.ToDisplay(this.Transform).Value;
        displayXform.Quantize(nearestValue);
        this.Transform = converter.ToBuilding(new DisplayTransform(displayXform, converter.DisplayFormatter));
    }

    #region Contributor methods

    /// <summary>
    /// Contributors are resolved in the context of the first cubby holding this toy. A toy that is
    /// not held by any cubby has none.
    /// </summary>
    public HashSet<INTransform> GetContributors()
    {
        HashSet<INTransform> myContributors = new HashSet<INTransform>();
        Cubby myCubby = this.GetFirstHolderOfMe();
        if (myCubby == null)
        {
            return myContributors;
        }

        PrescribedChildContext context = myCubby.ChildTag.GetPrescribedChildContext();
        this.GatherContributors(myContributors, context);

        return myContributors;
    }

    /// <summary>
    /// Nested PhysicalToy contributors are expanded to their own contributors. One that reports
    /// none is added itself, so the set ends with the deepest transforms. Returns true when this
    /// toy or its base supplied contributors.
    /// </summary>
    public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
    {
        if (base.GatherContributors(set, context))
        {
            return true;
        }

        HashSet<INTransform> directContributors = this.GetDirectContributors();
        if (directContributors != null)
        {
            foreach (INTransform contributor in directContributors)
            {
                if (contributor is PhysicalToy subContributor)
                {
                    if (!subContributor.GatherContributors(set, context))
                    {
                        set.Add(subContributor);
                    }
                }
                else
                {
                    set.Add(contributor);
                }
            }

            return true;
        }
        
        return false;
    }

    public virtual void SetContributor(INTransform contributor)
    {
        this.SetContributor(contributor, this.Transform);
    }

    public virtual void SetContributors(IEnumerable<INTransform> contributors)
    {
        this.SetContributors(contributors, this.Transform);
    }

    /// <summary>
    /// The workhorse of the two public contributor set methods this one auto-converts the single contributor
    /// into a hashset and passes it into the other one.
    /// </summary>
    /// <param name="contributor"></param>
    protected void SetContributor(INTransform contributor, NTransform transform)
    {
        
        // A null contributor clears all contributors.
        this.SetContributors(contributor != null ? new HashSet<INTransform> { contributor } : null, transform);
    }

    /// <summary>
    /// A null or empty set removes the bucket and the cached transforms. Otherwise it replaces the
    /// bucket's children and snapshots each contributor's current transform along with this toy's
    /// transform. Later deltas are measured from these snapshots.
    /// </summary>
    protected void SetContributors(IEnumerable<INTransform> contributors, NTransform transform)
    {
        if (contributors == null)
        {
            RemoveAllContributors();
            return;
        }

        // Duplicates collapse in the set, so each contributor is cached once.
        HashSet<INTransform> contributorSet = (contributors as HashSet<INTransform>) ?? new HashSet<INTransform>(contributors);
        if (!contributorSet.Any())
        {
            RemoveAllContributors();
            return;
        }

        InputBucket bucket = GetContributorsBucket();
        Building bldg = GetBuilding();

        if (bucket == null)
        {
            var cubby = this.MakePrescribedChild(PrescribedChild.ContributorsInputBucketCubby);
            bucket = (InputBucket)cubby.Data;
        }
        else
        {
            // Children are detached before removal so the building drops their links.
            foreach (var cubby in bucket.Children)
            {
                cubby.DetachToy(true, bldg, false);
                bucket.RemoveChild(cubby, true);
            }
        }

        _contributorTransforms = new Dictionary<INTransform, NTransform>();
        foreach (INTransform input in contributorSet)
        {
            Cubby child = new Cubby((Toy)input);
            bucket.AddChild(child, true, true);
            _contributorTransforms.Add(input, new NTransform(input.Transform));
        }

        // This is the baseline that TransformIfApplicable applies contributor motion to.
        _initialTransform = new NTransform(transform);
        bldg?.ComputeEngine.MarkDirty(bucket, false);
    }

    /// <summary>
    /// Clearing the snapshots makes the next compute rebuild them from the current state.
    /// </summary>
    public void RemoveAllContributors()
    {
        var cubbyToRemove = GetContributorsCubby();
        if (cubbyToRemove != null)
        {
            GetBuilding()?.RemoveCubby(cubbyToRemove);
        }
        _contributorTransforms = null;
        _initialTransform = null;
    }

    public virtual HashSet<INTransform> GetDirectContributors()
    {
        return GetContributorsBucket()?.GetDirectChildToysOfType<INTransform>();
    }

    public Cubby GetContributorsCubby()
    {
        return this.GetPrescribedChild(PrescribedChild.ContributorsInputBucketCubby);
    }

    public InputBucket GetContributorsBucket()
    {
        return (InputBucket)this.GetPrescribedChildsToy(PrescribedChild.ContributorsInputBucketCubby);
    }

    /// <summary>
    /// True only when the toy has at least one direct contributor and all of them are instruments.
    /// </summary>
    public virtual bool IsMeasurement()
    {
        HashSet<INTransform> contributors = GetDirectContributors();
        return contributors != null && contributors.Any() && contributors.All(contrib => contrib is Instrument);
    }

    /// <summary>
    /// Brings the cached contributor transforms in line with the current direct contributors.
    /// </summary>
    /// <param name="directContributors"></param>
    /// <returns>False if the cache had to be rebuilt from the current state.</returns>
    private bool SynchronizeContributorCache(HashSet<INTransform> directContributors)
    {
        // The contributor cache to compare against is empty, clone the df
        void RestoreCache()
        {
            // The rebuilt baseline is the present pose, so no motion is applied this time.
            _initialTransform = new NTransform(this.Transform);
            _contributorTransforms = new Dictionary<INTransform, NTransform>();
            foreach (INTransform input in directContributors)
            {
                _contributorTransforms.Add(input, new NTransform(input.Transform));
            }
        }

        if (_contributorTransforms == null || _initialTransform == null)
        {
            RestoreCache();
            return false;
        }

        // Dangle.
        foreach (INTransform key in _contributorTransforms.Keys.ToList())
        {
            if (!directContributors.Contains(key))
            {
                _contributorTransforms.Remove(key);
            }
        }

        // The cache was dangling and deleted the last contributor. Restore it.
        if (!_contributorTransforms.Any())
        {
            RestoreCache();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns this toy's pose moved by the same delta as the first cached contributor. It returns
    /// null when the toy is a computed output, has no contributors, or just had its cache rebuilt.
    /// </summary>
    protected NScalingTransform TransformIfApplicable()
    {
        if (this.IsComputedOutput)
        {
            return null;
        }

        HashSet<INTransform> contributors = this.GetDirectContributors();
        if (contributors == null || !contributors.Any())
        {
            // Having no contributors drops the cache but leaves _initialTransform as it was.
            this._contributorTransforms = null;
            return null;
        }
        else
        {
            // A toy with contributors is marked Valid whenever it is checked, even if no transform
            // is returned.
            this.Valid = true;
        }

        if (!SynchronizeContributorCache(contributors))
        {
            return null;
        }

        // Only the first cached contributor drives the motion, and the other contributors are
        // assumed to have moved the same way.
        var firstEntry = _contributorTransforms.First();

        // Get the backup transform for one of the contributors.
        INTransform backupContributor = firstEntry.Key;
        NScalingTransform backupTransform = firstEntry.Value.ToScalingTransform();

        // Get the new transform.
        NScalingTransform contributorTransform = backupContributor.Transform.ToScalingTransform();

        // This is the motion of that contributor since it was snapshotted.
        NScalingTransform contributorTransDelta = NScalingTransform.GetDeltaFromAToB(backupTransform, contributorTransform );
        // Apply the inverse to scrub extra contributors.

        // Synchronize any extraneous contributors.
        if (contributors.Count > _contributorTransforms.Count)
        {
            // Contributors added later get a baseline pulled back by the inverse of the current
            // delta, so they line up with the original snapshot time.
            NScalingTransform backupToContributorDelta = NScalingTransform.GetDeltaFromAToB(contributorTransform, backupTransform);
            foreach (INTransform contributor in contributors)
            {
                if (!_contributorTransforms.ContainsKey(contributor))
                {
                    _contributorTransforms.Add(contributor, (NTransform)(backupToContributorDelta * contributor.Transform));
                }
            }
        }

        // The delta is applied on the left of the initial pose, then normalized.
        NScalingTransform newTransIfPossible = contributorTransDelta * this._initialTransform;
        ((NTransform)newTransIfPossible).Normalize();

        return newTransIfPossible;
    }

    /// <summary>
    /// Returns the single delta shared by every resolved contributor. An empty contributor set
    /// gives the identity. It returns null if any contributor has no entry in the map or the
    /// entries differ beyond tolerance.
    /// </summary>
    public NScalingTransform GetCommonTransformFromAllContributors(Dictionary<INTransform, NTransform> movingObjectsAndDeltaTransforms)
    {
        HashSet<INTransform> contributors = GetContributors();
        if (!contributors.Any())
        {
            return new NScalingTransform();
        }

        NTransform theCommonTransform = null;
        foreach (INTransform contributor in contributors)
        {
            NTransform movingObjectTransform;
            if (!movingObjectsAndDeltaTransforms.TryGetValue(contributor, out movingObjectTransform))
            {
                return null;
            }

            if (theCommonTransform == null)
            {
                theCommonTransform = movingObjectTransform;
            }
            else if (!movingObjectTransform.IsEqualWithinTolerance(theCommonTransform))
            {
                return null;
            }
        }

        if (theCommonTransform == null)
        {
            return null;
        }

        return theCommonTransform.ToScalingTransform();
    }

    #endregion

    #region After Load Functions

    public virtual void OnGraphDeserialized(BlurSerializer s)
    {

    }

    public virtual void OnPostGraphDeserialized(BlurSerializer s)
    {
        // User supplied duplication replacement
        if (MyComputable != null)
        {
            // After graph load, the computable is swapped for its duplication replacement when one
            // exists.
            var myComputableReplacement = (IComputable)s.GetObjectReplacement(MyComputable);
            if (myComputableReplacement != null)
            {
                MyComputable = myComputableReplacement;
            }
        }
    }

    #endregion

    Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc)
    {
        return base.GetPrescribedChildsToy(pc);
    }
    
    Cubby IComputable.GetPrescribedChild(PrescribedChild pc)
    {
        return base.GetPrescribedChild(pc);
    }

    /// <summary>
    /// These are the bits of the serialized metadata byte. Values must never change, since files
    /// store them directly.
    /// </summary>
    [Flags]
    protected enum PhysToyMetadata : byte
    {
        None = 0b_0000_0000,
        IsDirectlyMeasured = 0b_0000_0001,
        Simulated = 0b_0000_0010,
        WasExtractedFromCad = 0b_0000_0100,
        Valid = 0b_0000_1000,
        Dirty = 0b_0001_0000,
        ShowDimensions = 0b_0010_0000,
        Frozen = 0b_0100_0000,
    }
}

/// <summary>
/// Kept only for reading schema 1 PhysicalToy data. It can be read but never written.
/// </summary>
[Obsolete]
[Blur("CADElementPath", 0)]
public class CADElementPath : IBlurSerializable
{
    public string Path;

    public void Serialize(BlurSerializer s)
    {
        throw new InvalidOperationException();
    }

    protected CADElementPath(BlurSerializer s)
    {
        this.Path = s.ReadString();
    }

    public CADElementPath()
    {
    }

    public CADElementPath(CADElementPath source)
    {
        this.Path = source.Path;
    }

    public override string ToString()
    {
        return this.Path;
    }
}
