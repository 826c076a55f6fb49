/*
 * Abstract base for the step that turns a construction's input data into new output data;
 * subclasses implement BuildIt and may override the construction-method, reporting-frame, residual
 * and toy hooks. Each instance carries settings, a desired and a last construction method,
 * per-criteria nominal overrides and tolerances (both created empty on first access), and
 * characteristics id settings, and the copy constructor, the Blur reading constructor and
 * Serialize all handle that same group of fields. Several members dereference parentConstruction,
 * so it must be assigned before calls such as InitializeToleranceSet, ReportingFrame,
 * GetEResiduals or TransformResidualContributor.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Fitting;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// A construction behavior is the action that the construction 
/// performs on its input data to create new output data.
/// </summary>
[Blur("ConstructionBehavior", 3)]
public abstract class ConstructionBehavior : ITolerancedCriteriaSet, IOverrideCriteriaNominals, IBlurSerializable
{
    protected ConstructionBehaviorSettings _settings;
    protected ConstructionMethod _desiredConstructionMethod;
    /// <summary>
    /// Read by EvaluatesToMethod alongside the desired method, and copied into the desired method
    /// by DuplicationPostProcessing when behaviors are baked.
    /// </summary>
    private ConstructionMethod _lastConstructionMethod;

    /// <summary>
    /// One empty set shared by every behavior that does not override SelectableConstructionMethods,
    /// so adding to it would change the result for all of them.
    /// </summary>
    static private readonly HashSet<ConstructionMethod> NoConstructionMethods = [];

    public abstract string DescriptiveName { get; }

    public CharacteristicsIdSettings CharacteristicsIdSettings { get; } = new CharacteristicsIdSettings();

    /// <summary>
    /// Constructor for a construction behavior.
    /// </summary>
    protected ConstructionBehavior()
    {
        _desiredConstructionMethod = ConstructionMethod.Auto;
    }

    protected ConstructionBehavior(ConstructionBehavior other)
    {
        _settings = other._settings.MakeCopy();
        _desiredConstructionMethod = other._desiredConstructionMethod;
        _lastConstructionMethod = other._lastConstructionMethod;
        if (other.criteriaNominalOverrides is not null)
        {
            // A new Dictionary with the same pairs keeps later adds or removes on either behavior
            // separate; a null source field stays null here and is created empty on first access
            // through CriteriaNominalOverrides.
            criteriaNominalOverrides = new Dictionary<CriteriaId, double>(other.criteriaNominalOverrides);
        }

        if (other.tolerances is not null)
        {
            tolerances = other.tolerances.ToGarsaliaThreadSafeDictionary();
        }
        CharacteristicsIdSettings = other.CharacteristicsIdSettings.MakeCopy();
    }

    #region Shared Fields

    /// <summary>
    /// Null until first read through CriteriaTolerances, assigned, or filled by the reading
    /// constructor.
    /// </summary>
    private GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>? tolerances;

    private Dictionary<CriteriaId, double>? criteriaNominalOverrides;

    /// <summary>
    /// Assigned from outside; ReportingFrame, tolerance defaults, residuals and transforms use it
    /// without a null check.
    /// </summary>
    public Construction parentConstruction;

    #endregion Shared Fields

    /// <summary>
    /// Abstract method that builds the construction, returning a string that will be visible in the status box.  Range: A string with any results stated.
    /// </summary>
    /// <param name="bld"> The building instance that the construction is being built in.</param>
    /// <param name="inputData"> The inputed data for the construction, or null. </param>
    /// <returns> Returns a string that will be visible in the status box. </returns>
    public abstract string BuildIt(MetrologyBuilding bld, InputBucket inputData, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> nomContributors, ref HashSet<INTransform> actContributors);

    #region Serialization

    /// <summary>
    /// Constructor for serialization
    /// </summary>
    protected ConstructionBehavior(BlurSerializer s)
    {
        // Schema map: below 1 the overrides were a NominalOverrideSet object, at 1 a dictionary
        // keyed by Criteria, from 2 keyed by CriteriaId; tolerances were a ToleranceSet below 2;
        // CharacteristicsIdSettings exists from 3. For example, a version 1 record takes the
        // Criteria-keyed override branch and the ToleranceSet branch.
        var version = s.GetSavedSchema<ConstructionBehavior>(this);
        bool savedCriteriaNominalOverridesPre1 = version < 1;
        bool savedCriteriaNominalOverrides1 = version < 2;
        bool savedCriteriaTolerances1 = version < 2;

        // These reads must stay in the same order as the writes in Serialize.
        _settings = (ConstructionBehaviorSettings)s.ReadObject()!;
        _desiredConstructionMethod = s.Read<ConstructionMethod>();
        _lastConstructionMethod = s.Read<ConstructionMethod>();

        if (savedCriteriaNominalOverridesPre1)
        {
            var dict = (NominalOverrideSet?)s.ReadObject()!;
            criteriaNominalOverrides = dict?.ConvertToDictionary();
        }
        else if (savedCriteriaNominalOverrides1)
        {
            var dict = s.ReadDictionary<Criteria, double>();
            // Each old Criteria key is wrapped into a CriteriaId with the same tag; a null
            // dictionary leaves the overrides null.
            criteriaNominalOverrides = dict?.ToDictionary(o => new CriteriaId(o.Key), o => o.Value);
        }
        else
        {
            criteriaNominalOverrides = s.ReadDictionaryObValue<CriteriaId, double>();
        }

        if (savedCriteriaTolerances1)
        {
            var tols = (ToleranceSet?)s.ReadObject()!;
            tolerances = tols?.Convert();
        }
        else
        {
            tolerances = s.ReadGarsaliaThreadSafeDictionaryObOb<CriteriaId, ISetHighTolerance>();
        }

        // Records older than version 3 keep the fresh instance from the property initializer.
        if (version >= 3)
        {
            CharacteristicsIdSettings = (CharacteristicsIdSettings)s.ReadObject()!;
        }
    }

    virtual public void Serialize(BlurSerializer s)
    {
        // Always writes the newest layout, matching the version 3 branch of the reading
        // constructor field for field.
        s.Write(_settings);
        s.Write(_desiredConstructionMethod);
        s.Write(_lastConstructionMethod);
        s.WriteDictionaryObValue(criteriaNominalOverrides);
        s.WriteDictionaryObOb(tolerances);

        s.Write(CharacteristicsIdSettings);
    }

    #endregion Serialization

    /// <summary>
    /// Determines if the construction behavior allows a user to change the Measurement Limits setting
    /// </summary>
    virtual public bool AllowMeasurementLimits => EvaluatesToMethod(ConstructionMethod.FitToPoints);

    /// <summary>
    /// Determines if the construction behavior allows a user to change the Measurement Guidance setting
    /// </summary>
    virtual public bool AllowMeasurementGuidance =>
        EvaluatesToMethod(ConstructionMethod.SinglePoint) ||
        EvaluatesToMethod(ConstructionMethod.FitToPoints);

    /// <summary>
    /// Question ConstructionBehavior if it allows the construction (object itself) to produce a specific output type or not.
    /// </summary>
    /// <param name="type">Output Type to ask about</param>
    /// <returns>Truthiness of the output type being allowed to be produced by the construction (object itself)</returns>
    virtual public bool AllowOutputType(PrescribedChild type) => false;

    /// <summary>
    /// Settings that describe the construction behavior's functionality.
    /// </summary>
    public virtual ConstructionBehaviorSettings Settings
    {
        get { return _settings; }
        set { _settings = value; }
    }

    #region Criteria Collections

    protected void ConvertCriteriaIds(Dictionary<Criteria, Criteria> oldToNew)
    {
        // Goes through the properties, so null fields are first created empty. Keys whose tag is
        // in oldToNew are renamed, e.g. {A→B} turns CriteriaId(A) into CriteriaId(B); if two keys
        // end up equal, ToDictionary throws an ArgumentException.
        CriteriaNominalOverrides = CriteriaNominalOverrides
            .ToDictionary(entry => GetCleanId(entry.Key, oldToNew), entry => entry.Value);

        CriteriaTolerances = new GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>(CriteriaTolerances
            .ToDictionary(entry => GetCleanId(entry.Key, oldToNew), entry => entry.Value));
    }

    /// <summary>
    /// Only the Tag is looked up; a match yields a new id built from the new tag alone, and any
    /// other key is returned unchanged.
    /// </summary>
    private static CriteriaId GetCleanId(CriteriaId existing, Dictionary<Criteria, Criteria> oldToNew)
    {
        if (oldToNew.TryGetValue(existing.Tag, out var newTag))
        {
            return new(newTag);
        }
        return existing;
    }

    #endregion Criteria Collections

    #region Construction Methods

    public virtual HashSet<ConstructionMethod> SelectableConstructionMethods => NoConstructionMethods;

    virtual public ConstructionMethod DesiredConstructionMethod
    {
        get => _desiredConstructionMethod;
        set => _desiredConstructionMethod = value;
    }

    virtual public ConstructionMethod LastConstructionMethod
    {
        get => _lastConstructionMethod;
        set => _lastConstructionMethod = value;
    }

    /// <summary>
    /// True when either method matches, e.g. desired Auto with last FitToPoints makes
    /// AllowMeasurementLimits true; it reads the virtual properties, so subclass overrides count.
    /// </summary>
    public bool EvaluatesToMethod(ConstructionMethod constructionMethod) =>
        (DesiredConstructionMethod == constructionMethod || LastConstructionMethod == constructionMethod);

    #endregion Construction Methods

    #region ToleranceSet

    public void InitializeToleranceSet(IDefaultTolerances defaultTolerances)
    {
        var defaults = GenerateDefaultToleranceSet(defaultTolerances);
        // Defaults are merged entry by entry through SafeAdd into the existing collection instead
        // of replacing it.
        foreach (var entry in defaults)
        {
            CriteriaTolerances.SafeAdd(entry.Key, entry.Value);
        }
    }

    private GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> GenerateDefaultToleranceSet(IDefaultTolerances defaultTolerances)
    {
        var tolerables = TolerancableGeometryTags.GetTolerancedTags(this);
        // With no tolerable tags the result is empty, and the MaxFitError entry is not synced
        // either.
        if (tolerables is null)
        {
            return [];
        }

        var defaults = tolerables.CreateTolerances(defaultTolerances);
        SyncMaxFitTolWithConstructionTol(defaults);
        return defaults;
    }

    private void SyncMaxFitTolWithConstructionTol(GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> toleranceSet)
    {
        // The indexer sets or overwrites the MaxFitError entry with the parent construction's own
        // tolerance.
        toleranceSet[new CriteriaId(Criteria.MaxFitError)] = parentConstruction.GetTolerance();
    }

    public virtual GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances
    {
        get
        {
            // Lazily creates and keeps an empty dictionary, so this getter never returns null.
            return tolerances ?? (tolerances = []);
        }
        set
        {
            tolerances = value;
        }
    }

    public virtual Dictionary<CriteriaId, double> CriteriaNominalOverrides
    {
        get => criteriaNominalOverrides ?? (criteriaNominalOverrides = []);
        set => criteriaNominalOverrides = value;
    }

    #endregion ToleranceSet

    #region Reporting Frame

    virtual public List<ICriteriaDouble>? GetCriteriaSetInFrame(NTransform frameOfReference)
    {
        // The base has no criteria to report, so callers must handle a null list.
        return null;
    }

    public FrameToy? ReportingFrame
    {
        get
        {
            // The frame is stored as the toy of a prescribed child cubby on the parent
            // construction; without that cubby the result is null.
            var cubby = parentConstruction.GetPrescribedChild(PrescribedChild.ConstructionReportingFrame);
            return (FrameToy?)cubby?.GetToy();
        }
    }

    public void SetReportingFrameOfReference(FrameToy? frameOfRef)
    {
        // Null removes the whole cubby rather than leaving an empty one behind.
        if (frameOfRef is null)
        {
            RemoveReportingFrameOfReference();
            return;
        }

        var cubby = parentConstruction.GetPrescribedChildOrAdd(PrescribedChild.ConstructionReportingFrame);
        // Creates the cubby if needed, swaps in the new frame moving existing children onto it,
        // then marks the cubby dirty.
        cubby.ReplaceToy(frameOfRef, true, ToySwapChildrenAction.AddChildrenToNewToy);
        cubby.MarkDirty();
    }

    void RemoveReportingFrameOfReference()
    {
        var cubby = parentConstruction.GetPrescribedChild(PrescribedChild.ConstructionReportingFrame);
        if (cubby is null)
        {
            return;
        }

        // If the parent construction has no building, nothing is removed.
        parentConstruction.GetBuilding()?.RemoveCubby(cubby);
    }

    #endregion // Reporting Frame

    virtual public void GetSecondaryDirections(InputBucket data, Construction construction, out NVector3 nominalSecondaryDirection, out NVector3 actualSecondaryDirection)
    {
        // The base has no secondary direction, so both outputs are NVector3.Invalid.
        nominalSecondaryDirection = NVector3.Invalid;
        actualSecondaryDirection = NVector3.Invalid;
    }

    virtual public MetrologyBuildingToy? MakeToy()
    {
        return null;
    }

    virtual public void MakeInputContainers(Construction construction)
    {
        // The base needs one input bucket, which matches HasSingleInputBucket returning true.
        construction.GetInputBucketOrAdd();
    }

    virtual public MetrologyBuildingToy? GetMeasurementTarget(Construction construction)
    {
        return construction.GetInputBucket();
    }

    virtual public bool HasSingleInputBucket() => true;

    virtual public bool SinglePointMeasurement => false;

    /// <summary>
    /// Builds a flat residual array: linear errors scaled by the linear weight, then angular errors
    /// turned into distances and scaled by the angular weight. Weights that are null or not
    /// WeightLinearAngularValue count as 1.0. A zero weight skips its block, so the array gets
    /// shorter instead of holding zeros: linear [0.1, -0.2] with weights 2 and 0 gives [0.2, -0.4].
    /// Null comes back when GetLinearAndAngularErrors returns null, as it does in the base.
    /// </summary>
    public double[]? GetEResiduals(IResidualsWeights? weights)
    {
        // get linear and angular error vectors
        var residualsLinAng = GetLinearAndAngularErrors();
        if (residualsLinAng is null)
        {
            return null;
        }

        // get weights to be applied to them
        var weightedLinAng = weights as WeightLinearAngularValue;
        var linearWeight = weightedLinAng?.LinearWeight ?? 1.0;
        var angularWeight = weightedLinAng?.AngularWeight ?? 1.0;

        List<double> retVal = [];

        // incorporate linear residual contributions, if requested
        if (linearWeight != 0.0 && residualsLinAng.Item1.Length > 0)
        {
            retVal.AddRange(residualsLinAng.Item1.Select(d => d * linearWeight));
        }

        // incorporate angular residual contributions, if requested
        int angVectorLength = residualsLinAng.Item2?.Length ?? 0;
        if (angularWeight != 0.0 && angVectorLength > 0)
        {
            // The actual geometry's size sets the scale for turning an angle into a length, with
            // 1.0 used when there is no geometry.
            var objSize = parentConstruction.GetActualPhysicalToy().GetGeometry()?.GetSize() ?? 1.0;
            retVal.AddRange(residualsLinAng.Item2!.Select(d => d.GetAngularErrorAsDistance(objSize)).Select(dAsLength => dAsLength * angularWeight));
        }

        return retVal.ToArray();
    }

    /// <summary>
    /// Base returns null, which makes GetEResiduals return null too.
    /// </summary>
    virtual public Tuple<double[], double[], double>? GetLinearAndAngularErrors()
    {
        return null;
    }

    virtual public void TransformResidualContributor(NScalingTransform deltaTransform)
    {
        var geom = parentConstruction.GetActualPhysicalToy();
        // Moves the actual physical toy in place, then queues a graphics update on the building so
        // the change is redrawn.
        geom.TransformToy(deltaTransform);
        parentConstruction.GetBuilding().AddNotificationToQueue(new GraphicsUpdate(geom, true));
    }

    virtual public void DuplicationPostProcessing(ConstructionBehavior sourceBehavior, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions)
    {
        // When baking, the method the source last resolved to becomes this copy's fixed desired
        // method, unless it is Unknown.
        if (duplicationOptions.BakeConstructionBehaviors && sourceBehavior.LastConstructionMethod != ConstructionMethod.Unknown)
        {
            DesiredConstructionMethod = sourceBehavior.LastConstructionMethod;
        }

        // References in the characteristics id settings are remapped from source toys to their
        // duplicates.
        this.CharacteristicsIdSettings.UpdateRelatesToForNewContext(sourceToTargetLookup);
    }
}
