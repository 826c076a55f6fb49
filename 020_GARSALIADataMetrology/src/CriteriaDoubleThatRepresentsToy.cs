/*
 * Pairs a Toy with an existing scalar criterion and exposes that criterion's values, id and
 * override behaviour by delegation, so reads and writes land on the wrapped object. The
 * constructor subscribes to the inner criterion's PropertyChanged and re-raises each event with
 * the wrapper as sender; Dispose removes that subscription. Serialization writes the toy and then
 * the criterion, and the reading constructor consumes them in the same order and passes them to
 * the main constructor.
 */
using System.ComponentModel;
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology;

[DebuggerDisplay("Id: {Id}, Actual: {Actual}, Nominal: {Nominal}, Delta: {Delta}")]
[Blur("CriteriaDoubleThatRepresentsToy", 0)]
public class CriteriaDoubleThatRepresentsToy : ICriteriaDouble, IDisposable
{
    private readonly Toy _toy;
    private readonly ICriteriaDouble _criteriaDouble;

    public CriteriaDoubleThatRepresentsToy(Toy outputToy, ICriteriaDouble criteriaDouble)
    {
        _toy = outputToy;
        _criteriaDouble = criteriaDouble;
        _criteriaDouble.PropertyChanged += ForwardPropertyChanged;
    }

    /// <summary>
    /// Shares the same inner criterion rather than copying it, so both wrappers see and forward the
    /// same changes, and each must be disposed to detach its own handler.
    /// </summary>
    public CriteriaDoubleThatRepresentsToy(CriteriaDoubleThatRepresentsToy c) : this(c.Toy, c._criteriaDouble!) { }

    #region IBlurSerializable Members

    protected CriteriaDoubleThatRepresentsToy(BlurSerializer s) :
        this((Toy)s.ReadObject(), (ICriteriaDouble)s.ReadObject())
    { }

    public void Serialize(BlurSerializer s)
    {
        s.Write(_toy);
        s.Write(_criteriaDouble);
	}
    #endregion

	public Toy Toy
	{
		get
		{
			return _toy;
		}
	}

	public ITolerancedCriteriaDouble CreateTolerancedCriteriaDouble()
	{

		return new TolerancedCriteriaDouble(this);
		
	}

    #region ICriteriaDouble Members

    public double? Nominal
    {
        get { return _criteriaDouble.Nominal; }
        set { _criteriaDouble.Nominal = value; }
    }

    public double? Actual
    {
        get { return _criteriaDouble.Actual; }
        set { _criteriaDouble.Actual = value; }
    }

    public double? Delta
    {
        get { return _criteriaDouble.Delta; }
        set { _criteriaDouble.Delta = value; }
    }

    public bool NominalOverridden => _criteriaDouble.NominalOverridden;

    public CriteriaIsRepresenting IsRepresenting => _criteriaDouble.IsRepresenting;

	#endregion

	#region ICriteriaBase Members

	public CriteriaId Id => _criteriaDouble.Id;

	#endregion

	public void OverrideNominal(double overrideNominalValue)
    {
        _criteriaDouble.OverrideNominal(overrideNominalValue);
    }

    public void Set(ICriteriaDouble source)
    {
        _criteriaDouble.Set(source);
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Keeps the original property name but substitutes this wrapper as the sender.
    /// </summary>
    private void ForwardPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, e);
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Without this call the inner criterion keeps a reference to this wrapper through the handler.
    /// </summary>
    public void Dispose()
    {
        _criteriaDouble.PropertyChanged -= ForwardPropertyChanged;
    }

    #endregion
}
