using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Schema 1 marks results saved as GDTEvalAttempt; files at schema 0 hold GDTResults_old, which the
/// deserializing constructor converts.
/// </summary>
[Blur("GDTCheckToy", 1)]
public abstract class GDTCheckToy:GeometryConstructionGDTCheck
{
    private static readonly ILogIt logger=LogItFactory.Instance.GetLogger("GDTCheckToy");

    public GDTEvalAttempt LastEvalResults
    {
        get=>lastEvalResults;
        set
        {
            // Null is replaced by an unknown result marked invalid, so readers of LastEvalResults
            // never see null.
            lastEvalResults=value??new GDTEvalUnknown(GDTStrings.Invalid);
        }
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Written after the base fields; the deserializing constructor reads it back in the same
        // position.
        s.Write(LastEvalResults);
    }

    GDTEvalAttempt lastEvalResults=new GDTEvalUnknown(GDTStrings.Invalid);

    protected GDTCheckToy(BlurSerializer s)
        :base(s)
    {
        // Schema 0 files stored the old result type, which must be read and converted; later
        // schemas store GDTEvalAttempt directly.
        if(s.GetSavedSchema<GDTCheckToy>(this)<1)
        {
            var oldLastEvalResults=(GDTResults_old)s.ReadObject();
            LastEvalResults=oldLastEvalResults.Convert();
        }
        else
        {
            LastEvalResults=(GDTEvalAttempt)s.ReadObject();
        }
    }

    public GDTCheckToy()
        :base()
    { }

    public GDTCheckToy(GDTCheckToy source)
        :this()
    {
        Set(source);
    }

    public virtual void Set(GDTCheckToy source)
    {
        // A null source, or a source without results, leaves an unknown invalid result through the
        // setter. Results are copied with MakeCopy so the two checks do not share one result
        // object.
        LastEvalResults=source?.LastEvalResults?.MakeCopy();
    }

    public override string ToString()
    {
        return GetType().Name;
    }

    /// <summary>
    /// A base failure is stored as an unknown result carrying the base message, so stale results
    /// from an earlier compute are not kept.
    /// </summary>
    public override string? Compute(ComputeInformation computeInfo)
    {
        var failComputeMsg=base.Compute(computeInfo);
        if(failComputeMsg!=null)
        {
            LastEvalResults=new GDTEvalUnknown(failComputeMsg);
            return failComputeMsg;
        }

        Evaluate((MetrologyBuilding)computeInfo.Building, out GDTEvalAttempt results);
        LastEvalResults=results;
        // An evaluation that ends in an unknown result is reported as a failed compute with the
        // generic fail string, although the result keeps its own message.
        if(results is GDTEvalUnknown)
            return Strings.Fail;
        return null;
    }

    public virtual void SetDefaultZoneTypeBasedOnBehavior(ConstructionBehavior beh)
    {
    }

    void Evaluate(MetrologyBuilding bld, out GDTEvalAttempt res)
    {
        // When the check cannot be marshalled, the marshaller's error becomes the unknown result
        // instead of calling the analysis provider.
        if(GDTMetroMarshaller.GetGDTCheck(this, out var check, out var data, out var err))
        {
            res=ProviderStubHub.GDTAnalysis.EvaluateGDT(
                check,
                data,
                bld.Converter.BuildingUnits,
                bld.SettingsBucket.GDTEvaluationMethod,
                (GetOwningFeature() as Toy)?.Name??""
                );
        }
        else
        {
            res=new GDTEvalUnknown(err);
        }
    }

    public override CriteriaGDT GetCriteriaResults()
    {
        // Only pattern results carry per-feature evaluations; every other result gives plain
        // criteria for this check.
        return LastEvalResults is GDTEvalPattern gevp
            ?PatternCriteriaGDT.Create(this, gevp.FeatureEvaluations)
            :new CriteriaGDT(this);
    }

    public virtual bool RecomputeNeededWhenDataTransforms
    {
        get=>DataTransformAffectsResults;
    }

    /// <summary>
    /// True only when the primary bucket exists and holds at least one direct child that can be a
    /// datum.
    /// </summary>
    public bool HasPrimaryDatums
    {
        get
        {
            var bucket=GetDatumBucketPrimary();
            if(bucket==null)
                return false;
            return bucket.GetDirectChildToys().OfType<ICanBeDatum>().Any();
        }
    }

    public bool HasSecondaryDatums
    {
        get
        {
            var bucket=GetDatumBucketSecondary();
            if(bucket==null)
                return false;
            return bucket.GetDirectChildToys().OfType<ICanBeDatum>().Any();
        }
    }

    public bool HasTertiaryDatums
    {
        get
        {
            var bucket=GetDatumBucketTertiary();
            if(bucket==null)
                return false;
            return bucket.GetDirectChildToys().OfType<ICanBeDatum>().Any();
        }
    }

    /// <summary>
    /// The order picks which bucket to read: primary, secondary or tertiary. Only the first two
    /// datums in that bucket are returned, so a third or later datum is dropped. A missing or empty
    /// bucket, or an order not handled below, gives a record with both datums null.
    /// </summary>
    public DatumsRecord GetPrimaryAndSecondaryDatums(GDTDatumOrder order)
    {
        List<Toy>? l = null;
        switch(order)
        {
            case GDTDatumOrder.PrimarySecondaryTertiary:
                l=GetDatumBucketPrimary()?.GetDirectChildToys().OfType<ICanBeDatum>().Cast<Toy>().ToList();
                break;
            case GDTDatumOrder.SecondaryTertiary:
                l=GetDatumBucketSecondary()?.GetDirectChildToys().OfType<ICanBeDatum>().Cast<Toy>().ToList();
                break;
            case GDTDatumOrder.TertiaryOnly:
                l=GetDatumBucketTertiary()?.GetDirectChildToys().OfType<ICanBeDatum>().Cast<Toy>().ToList();
                break;
        }
        if(l==null)
            return new(null, null);
        var res=l.Count switch
        {
            0=>new DatumsRecord(null, null),
            1=>new DatumsRecord((ICanBeDatum)l[0], null),
            _=>new DatumsRecord((ICanBeDatum)l[0], (ICanBeDatum)l[1])
        };
        return res;
    }

    void LogCheck(string logPrefix)
    {
        logger.Debug(logPrefix??"");
        var descName=DescriptiveName;
        // The name is appended only when it is set and differs from the type name, which ToString
        // already logs.
        if(Name.HasElements()&&Name!=GetType().Name)
        {
            descName+=", \""+Name+"\"";
        }
        logger.Debug($"{logPrefix} ===================================  >>> {descName} <<<");
        logger.Debug($"{logPrefix} {ToString()}");

        var geomConsts=GetGeometryConstructionsForCheck();
        if(geomConsts.HasElements())
        {
            foreach(var cons in geomConsts)
            {
                LogFeature($"{logPrefix} (check feature)", cons);
            }
        }

        LogDatumBucket(logPrefix, "primary", GetDatumBucketPrimary());
        LogDatumBucket(logPrefix, "secondary", GetDatumBucketSecondary());
        LogDatumBucket(logPrefix, "tertiary", GetDatumBucketTertiary());
    }

    void LogDatumBucket(string logPrefix, string bucketName, Node? datumBucket)
    {
        // A missing bucket, or one without children, logs nothing.
        var datumBucketChildren=datumBucket?.Children;
        if(datumBucketChildren==null)
            return;

        foreach(var cubbyChild in datumBucketChildren)
        {
            if(cubbyChild.GetToy() is ICanBeDatum datum)
            {
                var featList=datum.Geometries;
                var logPrefixDatum=$"{logPrefix} ({bucketName} datum {datum.DatumLabel} feature)";
                foreach(var cons in featList)
                {
                    var logPrefixFeature=logPrefixDatum;
                    // The modifier is looked up under the datum's own node, so it applies to every
                    // geometry of that datum.
                    var matmod=cubbyChild.GetSpecificSingleChild<GDTMatModToy>();
                    if(matmod!=null) { 
                        logPrefixFeature+=$" mod: {matmod.Mod},";
                    }
                    LogFeature(logPrefixFeature, cons);
                }
            }
        }
    }

    void LogFeature(string logPrefix, GeometryConstruction? feat)
    {
        // Null features or geometries are logged as "null" rather than throwing.
        var geoBase=feat?.GetNominalOrComputedNominal()?.GetGeometry();
        logger.Debug($"{logPrefix} name: {feat?.Name}, nominal: ({geoBase?.GetType()?.Name??"null"}) {geoBase?.ToString()??"null"}");
    }

    /// <summary>
    /// Whether we cannot change the zone type via the combobox. Not sure why we would care but it was added when we 
    /// could change it via the combobox.
    /// </summary>
    public virtual bool HasZoneType {get=>false;}

    /// <summary>
    /// This is set to <see langword="true"/> when the mathematical defintion of the check contains a direction. For 
    /// example, a perpendicularity between two planes is specified by one of the planes having a direction. A 
    /// orientation in general is probably always true but not set for backwards compatibility.
    /// </summary>
    public virtual bool SupportsDirection { get=>false; }

    public virtual bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method) 
    { 
        return false;
    }

    /// <summary>
    /// In traditional FEV, datum nominal geometry is displaced by the component's position error within its 
    /// SixDegreesSettings / InitializationData. When false, GD&amp;T checks treat the nominal datum geometry 
    /// as displacement-relative and are excluded from schema upgrade displacement baking.
    /// Only meaningful for Leveling metrology(NIST).
    /// </summary>
    public virtual bool DataTransformAffectsResults { get=>true; }

    /// <summary>
    /// I originally named this differently (something like CombinedDatum) and when I moved it over, I realized I should bring the naming in line with the GDTDatumOrder enum.
    /// There were existing components that use this class and the order of primary &amp; secondary datum was not guaranteed, so I wanted to make sure reading a file I didn't break.
    /// </summary>
    public sealed record DatumsRecord(ICanBeDatum? PrimaryDatum, ICanBeDatum? SecondaryDatum)
    {
        /// <summary>
        /// True when either datum is set; HasPrimaryAndSecondaryDatums needs both.
        /// </summary>
        public bool HasDatums => PrimaryDatum!=null||SecondaryDatum!=null;
        public bool HasPrimaryAndSecondaryDatums => PrimaryDatum!=null&&SecondaryDatum!=null;
    }
}
