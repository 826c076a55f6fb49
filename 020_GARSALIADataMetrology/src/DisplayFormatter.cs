/*
 * Holds the display units for length, angle, pressure, temperature and time, a decimal count for
 * each displayed quantity, and the midpoint rounding mode. Each setter compares against the stored
 * value and raises PropertyChanged, carrying the property's name, only when the value differs.
 * Instances come from the DefaultInches and DefaultMetric presets, the copy constructor or the
 * serialization constructor. UnitsProfile packs the five unit settings into a new profile on each
 * read. Serialize and the protected constructor must keep the same field order.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("DisplayFormatter")]
public class DisplayFormatter : IDisplayFormatter, INotifyPropertyChanged, IBlurSerializable
{
	/// <summary>
	/// Scale and unitless values have a decimal count but no unit field, matching how the converter
	/// wraps them without conversion.
	/// </summary>
	private int _angleDecimalsDisplayed;
	private UnitOfAngle.UnitType _angleUnits;
	private int _lengthDecimalsDisplayed;
	private UnitOfLength.UnitType _lengthUnits;
	private int _pressureDecimalsDisplayed;
	private UnitOfPressure.UnitType _pressureUnits;
	private MidpointRounding _roundingMode;
	private int _scaleDecimalsDisplayed;
	private int _temperatureDecimalsDisplayed;
	private UnitOfTemperature.UnitType _temperatureUnits;
	private int _timeDecimalsDisplayed;
	private UnitOfTime.UnitType _timeUnits;
	private int _unitlessDecimalsDisplayed;

	#region Serialization

	/// <summary>
	/// Writes all thirteen fields in alphabetical field order. The protected constructor reads them
	/// in the same sequence, so a new field has to be added at the same position in both.
	/// </summary>
	public void Serialize(BlurSerializer s)
	{
		s.Write(this._angleDecimalsDisplayed);
		s.Write(this._angleUnits);
		s.Write(this._lengthDecimalsDisplayed);
		s.Write(this._lengthUnits);
		s.Write(this._pressureDecimalsDisplayed);
		s.Write(this._pressureUnits);
		s.Write(this._roundingMode);
		s.Write(this._scaleDecimalsDisplayed);
		s.Write(this._temperatureDecimalsDisplayed);
		s.Write(this._temperatureUnits);
		s.Write(this._timeDecimalsDisplayed);
		s.Write(this._timeUnits);
		s.Write(this._unitlessDecimalsDisplayed);
	}

	/// <summary>
	/// Fills the fields directly, so deserialization raises no PropertyChanged.
	/// </summary>
	protected DisplayFormatter(BlurSerializer s)
	{
		this._angleDecimalsDisplayed = s.ReadInt();
		this._angleUnits = s.Read<UnitOfAngle.UnitType>();
		this._lengthDecimalsDisplayed = s.ReadInt();
		this._lengthUnits = s.Read<UnitOfLength.UnitType>();
		this._pressureDecimalsDisplayed = s.ReadInt();
		this._pressureUnits = s.Read<UnitOfPressure.UnitType>();
		this._roundingMode = s.Read<MidpointRounding>();
		this._scaleDecimalsDisplayed = s.ReadInt();
		this._temperatureDecimalsDisplayed = s.ReadInt();
		this._temperatureUnits = s.Read<UnitOfTemperature.UnitType>();
		this._timeDecimalsDisplayed = s.ReadInt();
		this._timeUnits = s.Read<UnitOfTime.UnitType>();
		this._unitlessDecimalsDisplayed = s.ReadInt();
	}

	#endregion

	/// <summary>
	/// Leaves every field at its default: zero decimals and enum value 0. Both presets then set all
	/// thirteen settings through their initializers.
	/// </summary>
	private DisplayFormatter()
	{
	}

	/// <summary>
	/// Returns a new instance on every get, so a caller that edits the returned formatter does not
	/// affect later DefaultInches results. Temperature shows 2 decimals and time 3; the other
	/// quantities show 5.
	/// </summary>
	public static DisplayFormatter DefaultInches
	{
		get
		{
			return new DisplayFormatter
			{
				// Default Rounding Mode.
				RoundingMode = MidpointRounding.AwayFromZero,

				LengthDecimalsDisplayed = 5,
				ScaleDecimalsDisplayed = 5,
				UnitlessDecimalsDisplayed = 5,

				AngleDecimalsDisplayed = 5,

				PressureDecimalsDisplayed = 5,

				TemperatureDecimalsDisplayed = 2,

				TimeDecimalsDisplayed = 3,

				LengthUnits = UnitOfLength.UnitType.Inches,
				AngleUnits = UnitOfAngle.UnitType.Degrees,
				PressureUnits = UnitOfPressure.UnitType.Psi,
				TemperatureUnits = UnitOfTemperature.UnitType.Fahrenheit,
				TimeUnits = UnitOfTime.UnitType.Seconds
			};
		}
	}

	/// <summary>
	/// Uses the same decimals and rounding as DefaultInches; only the length, pressure and
	/// temperature units differ.
	/// </summary>
	public static DisplayFormatter DefaultMetric
	{
		get
		{
			return new DisplayFormatter
			{
				// Default Rounding Mode.
				RoundingMode = MidpointRounding.AwayFromZero,

				LengthDecimalsDisplayed = 5,
				ScaleDecimalsDisplayed = 5,
				UnitlessDecimalsDisplayed = 5,

				AngleDecimalsDisplayed = 5,

				PressureDecimalsDisplayed = 5,

				TemperatureDecimalsDisplayed = 2,

				TimeDecimalsDisplayed = 3,

				LengthUnits = UnitOfLength.UnitType.Millimeters,
				AngleUnits = UnitOfAngle.UnitType.Degrees,
				PressureUnits = UnitOfPressure.UnitType.Atmosphere,
				TemperatureUnits = UnitOfTemperature.UnitType.Celsius,
				TimeUnits = UnitOfTime.UnitType.Seconds
			};
		}
	}

	/// <summary>
	/// Copies every setting through the setters; on a fresh instance no handler is attached yet, so
	/// nothing is raised.
	/// </summary>
	public DisplayFormatter(IDisplayFormatter copyFrom)
	{
		SetValues(this, copyFrom);
	}

	/// <summary>
	/// Assigns all thirteen settings through the target's setters, units first and RoundingMode
	/// last. On a DisplayFormatter target, only settings that actually differ raise
	/// PropertyChanged, with one event for each.
	/// </summary>
	public static void SetValues(IDisplayFormatter displayFormatter, IDisplayFormatter newDisplayFormatter)
	{
		displayFormatter.LengthUnits = newDisplayFormatter.LengthUnits;
		displayFormatter.AngleUnits = newDisplayFormatter.AngleUnits;
		displayFormatter.PressureUnits = newDisplayFormatter.PressureUnits;
		displayFormatter.TemperatureUnits = newDisplayFormatter.TemperatureUnits;
		displayFormatter.TimeUnits = newDisplayFormatter.TimeUnits;

		displayFormatter.TemperatureDecimalsDisplayed = newDisplayFormatter.TemperatureDecimalsDisplayed;
		displayFormatter.LengthDecimalsDisplayed = newDisplayFormatter.LengthDecimalsDisplayed;
		displayFormatter.AngleDecimalsDisplayed = newDisplayFormatter.AngleDecimalsDisplayed;
		displayFormatter.ScaleDecimalsDisplayed = newDisplayFormatter.ScaleDecimalsDisplayed;
		displayFormatter.UnitlessDecimalsDisplayed = newDisplayFormatter.UnitlessDecimalsDisplayed;
		displayFormatter.PressureDecimalsDisplayed = newDisplayFormatter.PressureDecimalsDisplayed;
		displayFormatter.TimeDecimalsDisplayed = newDisplayFormatter.TimeDecimalsDisplayed;
		displayFormatter.RoundingMode = newDisplayFormatter.RoundingMode;
	}

	public event PropertyChangedEventHandler PropertyChanged;

	public MidpointRounding RoundingMode
	{
		get
		{
			return this._roundingMode;
		}
		set
		{
			// This equality guard, repeated in every setter below, keeps redundant assignments
			// such as those made by SetValues from raising events.
			if (value == this._roundingMode)
				return;

			this._roundingMode = value;
			RaisePropertyChanged();
		}
	}

	public int LengthDecimalsDisplayed
	{
		get
		{
			return this._lengthDecimalsDisplayed;
		}
		set
		{
			if (value == this._lengthDecimalsDisplayed)
				return;

			this._lengthDecimalsDisplayed = value;
			RaisePropertyChanged();
		}
	}

	public int UnitlessDecimalsDisplayed
	{
		get
		{
			return this._unitlessDecimalsDisplayed;
		}
		set
		{
			if (value == this._unitlessDecimalsDisplayed)
				return;

			this._unitlessDecimalsDisplayed = value;
			RaisePropertyChanged();
		}
	}

	public int ScaleDecimalsDisplayed
	{
		get
		{
			return this._scaleDecimalsDisplayed;
		}
		set
		{
			if (value == this._scaleDecimalsDisplayed)
				return;

			this._scaleDecimalsDisplayed = value;
			RaisePropertyChanged();
		}
	}

	public int AngleDecimalsDisplayed
	{
		get
		{
			return this._angleDecimalsDisplayed;
		}
		set
		{
			if (value == this._angleDecimalsDisplayed)
				return;

			this._angleDecimalsDisplayed = value;
			RaisePropertyChanged();
		}
	}

	public int PressureDecimalsDisplayed
	{
		get
		{
			return this._pressureDecimalsDisplayed;
		}
		set
		{
			if (value == this._pressureDecimalsDisplayed)
				return;

			this._pressureDecimalsDisplayed = value;
			RaisePropertyChanged();
		}
	}

	public int TemperatureDecimalsDisplayed
	{
		get
		{
			return this._temperatureDecimalsDisplayed;
		}
		set
		{
			if (value == this._temperatureDecimalsDisplayed)
				return;

			this._temperatureDecimalsDisplayed = value;
			RaisePropertyChanged();
		}
	}

	public int TimeDecimalsDisplayed
	{
		get
		{
			return this._timeDecimalsDisplayed;
		}
		set
		{
			if (value == this._timeDecimalsDisplayed)
				return;

			this._timeDecimalsDisplayed = value;
			RaisePropertyChanged();
		}
	}

	/// <summary>
	/// A change to any of the five unit properties changes what UnitsProfile returns, so display
	/// conversions made afterwards use the new unit.
	/// </summary>
	public UnitOfLength.UnitType LengthUnits
	{
		get
		{
			return this._lengthUnits;
		}
		set
		{
			if (value == this._lengthUnits)
				return;
			this._lengthUnits = value;
			RaisePropertyChanged();
		}
	}

	public UnitOfAngle.UnitType AngleUnits
	{
		get
		{
			return this._angleUnits;
		}
		set
		{
			if (value == this._angleUnits)
				return;
			this._angleUnits = value;
			RaisePropertyChanged();
		}
	}

	public UnitOfPressure.UnitType PressureUnits
	{
		get
		{
			return this._pressureUnits;
		}
		set
		{
			if (value == this._pressureUnits)
				return;
			this._pressureUnits = value;
			RaisePropertyChanged();
		}
	}

	public UnitOfTemperature.UnitType TemperatureUnits
	{
		get
		{
			return this._temperatureUnits;
		}
		set
		{
			if (value == this._temperatureUnits)
				return;
			this._temperatureUnits = value;
			RaisePropertyChanged();
		}
	}

	public UnitOfTime.UnitType TimeUnits
	{
		get
		{
			return this._timeUnits;
		}
		set
		{
			if (value == this._timeUnits)
				return;
			this._timeUnits = value;
			RaisePropertyChanged();
		}
	}

	/// <summary>
	/// Builds a new UnitsProfile from the current units on each read. Editing the returned object
	/// does not change this formatter.
	/// </summary>
	public UnitsProfile UnitsProfile
	{
		get
		{
			return new UnitsProfile(LengthUnits, AngleUnits, PressureUnits, TemperatureUnits, TimeUnits);
		}
	}

	/// <summary>
	/// CallerMemberName fills in the calling property's name, so setting LengthUnits raises
	/// PropertyChanged with "LengthUnits".
	/// </summary>
	private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
