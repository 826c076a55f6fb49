/*
 * Holds one scalar measurement criterion as optional nominal, actual and delta values on top of
 * the shared criterion base. Each public setter turns NaN into null and raises PropertyChanged.
 * Scale and deserialization write the backing fields directly and raise nothing. Serialize and the
 * BlurSerializer constructor must keep the same nominal, actual, delta order after the base data.
 * Extension methods apply per-id nominal overrides to a list and turn a list into toleranced
 * criteria.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

/// <summary>A measurement criterion for a 1-D value such as a distance. 
/// However, this class does not represent a length only, it could be used to 
/// represent an angle, flatness, or any other criterion that can be represented by a single number.</summary>
[DebuggerDisplay("Id: {Id}, Actual: {Actual}, Nominal: {Nominal}, Delta: {Delta}")]
[Blur("CriteriaDouble", 0)]
public abstract class CriteriaDouble : CriteriaBase, ICriteriaDouble
{
    /// <remarks> Nullable so users can discern between Nominal = 0 "Overridden" from Nominal = null "Invalid"</remarks>
    protected double? _nominal;

    protected double? _actual;

    protected double? _delta;

    public abstract CriteriaIsRepresenting IsRepresenting { get; }

    #region Constructors
    protected CriteriaDouble(Criteria criteria, double? nominal, double? actual)
        : base(criteria)
    {
        // Routed through the property setters so a NaN nominal or actual is stored as null.
        this.Init(nominal, actual);
    }

    protected CriteriaDouble(CriteriaId id, double? nominal, double? actual)
        : base(id)
    {
        this.Init(nominal, actual);
    }

    private void Init(double? nominal, double? actual)
    {
        this.Nominal = nominal;
        this.Actual = actual;
    }

    protected CriteriaDouble(CriteriaId id) : base(id) { }

    protected CriteriaDouble(ICriteriaDouble source) : base(source.Id)
    {
        // Copies the three values and the override flag; the id comes from source.Id through the
        // base constructor.
        this.Set(source);
	}
    #endregion

    #region Serialization
    /// <summary>
    /// The order must match the BlurSerializer constructor below. NominalOverridden is not written,
    /// so an object read back has it false.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(this._nominal);
        s.Write(this._actual);
        s.Write(this._delta);
	}

    protected CriteriaDouble(BlurSerializer s)
        : base(s)
    {
        this._nominal = s.ReadNullable<double>();
        this._actual = s.ReadNullable<double>();
        this._delta = s.ReadNullable<double>();
	}
    #endregion

	#region Properties
	public double? Nominal
    {
        get { return _nominal; }
        set
        {
            // NaN is normalised to null, e.g. assigning double.NaN leaves Nominal null, so readers
            // only need to test HasValue.
            _nominal = value is not null && double.IsNaN(value.Value) ? null : value;
            OnPropertyChanged();
        }
    }

    public double? Actual
    {
        get { return _actual; }
        set
        {
            _actual = value is not null && double.IsNaN(value.Value) ? null : value;
            OnPropertyChanged();
        }
    }

    public double? Delta
    {
        get { return _delta; }
        set
        {
            _delta = value is not null && double.IsNaN(value.Value) ? null : value;
            OnPropertyChanged();
        }
	}

    /// <summary>
    /// Set by OverrideNominal or copied by Set; only a Set from a source whose flag is false clears
    /// it again.
    /// </summary>
    public bool NominalOverridden { get; private set; }

    #endregion

	#region Other methods

	public virtual ITolerancedCriteriaDouble CreateTolerancedCriteriaDouble()
	{
		return new TolerancedCriteriaDouble(this);
	}

    #endregion
    public void Set(ICriteriaDouble source)
    {
        this.Nominal = source.Nominal;
        this.Actual = source.Actual;
        this.Delta = source.Delta;
        this.NominalOverridden = source.NominalOverridden;
	}

    /// <summary>
    /// Multiplies every present value by s, e.g. Nominal 2.5 with s = 4 becomes 10, while null
    /// values stay null. The fields are written directly, so no PropertyChanged is raised.
    /// </summary>
    public override void Scale(double s)
    {
        base.Scale(s);
        if (_nominal.HasValue)
        {
            this._nominal = (this._nominal) * s;
        }
        if (_actual.HasValue)
        {
            this._actual = (this._actual) * s;
        }
        if (_delta.HasValue)
        {
            
            this._delta = (this._delta) * s;
        }
	}

    /// <summary>
    /// Goes through the Nominal setter, so a NaN override is stored as null while the flag still
    /// becomes true.
    /// </summary>
    public void OverrideNominal(double overrideNominalValue)
    {
		Nominal = overrideNominalValue;
        NominalOverridden = true;
	}

    /// <summary>
    /// Equal only when rhs is a CriteriaDouble, the base comparison passes, all three values match
    /// within tolerance and the override flags agree.
    /// </summary>
    protected override bool IsEqual(CriteriaBase obj)
    {
        if (obj is not CriteriaDouble rhs) return false;
        if (!base.IsEqual(obj)) return false;
        return rhs.Actual.IsEqualWithinTolerance(this.Actual) &&
            rhs.Nominal.IsEqualWithinTolerance(this.Nominal) &&
            rhs.Delta.IsEqualWithinTolerance(this.Delta) &&
            rhs.NominalOverridden == NominalOverridden
            ;
    }

    /// <summary>
    /// Copies only Actual and Nominal; Delta and NominalOverridden on newCustom keep whatever they
    /// already held.
    /// </summary>
    protected static void SetupCustom(ICriteriaDouble existingCriteria, ICriteriaDouble newCustom)
    {
        newCustom.Actual = existingCriteria.Actual;
        newCustom.Nominal = existingCriteria.Nominal;
	}


    public override string ToString()
    {
        return $"{nameof(Id)}: {Id}, {nameof(Nominal)}: {Nominal}, {nameof(Actual)}: {Actual}, {nameof(Delta)}: {Delta}";
    }

    #region Property changed stuff
    
    public event PropertyChangedEventHandler? PropertyChanged;

    public void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    
    #endregion
}

public static class CriteriaDoubleExtensions
{
    /// <summary>
    /// Returns without work when either argument is null. OfType skips null entries. Each criterion
    /// whose Id is a key gets that value through OverrideNominal; criteria without a key are left
    /// untouched.
    /// </summary>
    public static void ApplyNominalOverrides(this List<ICriteriaDouble> c, IDictionary<CriteriaId, double>? overrides)
    {
        if (overrides == null || c == null) return;

        foreach (var cs in c.OfType<ICriteriaDouble>())
        {
            if (overrides.TryGetValue(cs.Id, out var newValue))
            {
                cs.OverrideNominal(newValue);
            }
        }
    }

    /// <summary>
    /// Keeps, in input order, only the criteria for which the builder reports success; the rest are
    /// dropped, so the result may be shorter than the input.
    /// </summary>
    public static List<ITolerancedCriteriaDouble> CreateTolerancedCriteria(this List<ICriteriaDouble> criteriaSetInFrame, IDictionary<CriteriaId, ISetHighTolerance>? tolerances, Tolerance.IDefaultTolerances defaultTolerances)
    {
        var result = new List<ITolerancedCriteriaDouble>();
        foreach (var criteria in criteriaSetInFrame)
        {
            if (Tolerance.Criteria.TolerancedCriteriaBuilder.CanCreate(tolerances, defaultTolerances, criteria, out var created))
            {
                result.Add(created);
            }
        }
        return result;
    }
}
