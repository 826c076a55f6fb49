/*
 * Base for geometric tolerance checks that carry one upper tolerance. Schema 0 data stored only a
 * number, which is held until the toy is attached to a building. At that point a default tolerance
 * is set up from that building, and the old number becomes its upper limit. Later data stores the
 * tolerance object itself. Set calls MakeCopy on the source's tolerance.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.GDT;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("GDTCheckBasicTolToy", 1)]
public abstract class GDTCheckBasicTolToy : GDTCheckToy, ISetupTolerances, IToyWithTolerance, ISetToleranceProvider, IToleranceProvider<ISetHighTolerance>, IExposeToy, IExposeToy<Toy>
{
    protected GDTCheckBasicTolToy(BlurSerializer s) : base(s)
    {
        if (s.GetSavedSchema(this)<1)
        {
            // The Schema was increased because 
            // Tolerances which had been previously settable (in v8.5.4) were removed.
            _obsoleteSerializedField_ToleranceValue = s.ReadDouble();
        }
        else
        {
            // Until this is set, or converted on attachment, _tolerance is null.
            this._tolerance = (ISetHighTolerance)s.ReadObject();
        }
    }

    [System.Obsolete]
    private readonly double? _obsoleteSerializedField_ToleranceValue;

    private ISetHighTolerance _tolerance;

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_tolerance);
    }

    public GDTCheckBasicTolToy()
    {
    }

    public GDTCheckBasicTolToy(GDTCheckBasicTolToy source)
    {
        Set(source);
    }

    public override void Set(GDTCheckToy source)
    {
        base.Set(source);
        if (source is GDTCheckBasicTolToy basicTolToySource)
        {
            // A null source tolerance stays null because of the ?. call.
            this._tolerance = basicTolToySource._tolerance?.MakeCopy();
        }
    }

    public override string ToString()
    {
        return $"{base.ToString()}, Tolerance: {Tolerance}";
    }

    public ISetHighTolerance Tolerance => _tolerance;

    /// <summary>
    /// Reads Upper from Tolerance, so a tolerance must be set up first.
    /// </summary>
    public double ToleranceZone => Tolerance.Upper;

    public override void OnToyAttachedToBuilding(GARSALIA.Data.Framework.Building building)
    {
        base.OnToyAttachedToBuilding(building);
        ConvertPreviousToleranceSchema(building);
    }

    private void ConvertPreviousToleranceSchema(GARSALIA.Data.Framework.Building building)
    {
        if (_obsoleteSerializedField_ToleranceValue is not null)
        {
            // The tolerance object must exist before the stored number can be put into its upper
            // limit.
            SetupDefaultTolerance(building);
            _tolerance.Upper = _obsoleteSerializedField_ToleranceValue.Value;
        }
    }

    protected void SetupDefaultTolerance(GARSALIA.Data.Framework.Building building)
    {
        SetupDefaultTolerances(this, (MetrologyBuilding)building);
    }

    public virtual void SetupTolerances(IDefaultTolerances defaultTolerances)
    {
        if (_tolerance is not null)
        {
            // If we already have tolerances set by the user don't clobber them
            return;
        }

        _tolerance = GDTMetroMarshaller.GetDefaultSettingsCopy(this, defaultTolerances);
    }

    public void SetTolerance(MetrologyBuilding bld, double tolerance)
    {
        // A default is set up first so a toy without a tolerance has one before Upper is assigned.
        SetupDefaultTolerance(bld);
        this._tolerance.Upper = tolerance;
    }

    public ISetHighTolerance GetTolerance()
    {
        return Tolerance;
    }
}
