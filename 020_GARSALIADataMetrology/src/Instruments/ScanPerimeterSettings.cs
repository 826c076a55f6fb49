/*
 * Holds scan perimeter parameters together with the length unit their two lengths are expressed
 * in. ConvertToUnits returns a converted copy, CreateDefault builds millimetre defaults and
 * converts them, and serialization writes the fields in a fixed order that the protected
 * constructor reads back.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Instruments
{
	[Blur( "ScanRegion", 0 )]
	public class ScanPerimeterSettings : IScanPerimeterSettings
	{
		double _growShrinkWidth;
		double _pointToPointSpacing;
		SignalFilter _signalFilter;
		ScanType _scanType;
		UnitOfLength.UnitType _lengthUnitType;

		private ScanPerimeterSettings()
		{

		}

		/// <summary>
		/// Copies all five fields, including the unit.
		/// </summary>
		public ScanPerimeterSettings( ScanPerimeterSettings s )
		{
			_growShrinkWidth = s._growShrinkWidth;
			_pointToPointSpacing = s._pointToPointSpacing;
			_signalFilter = s._signalFilter;
			_scanType = s._scanType;
			_lengthUnitType = s._lengthUnitType;
		}

		/// <summary>
		/// Only the two lengths are converted. ConvertLength runs on this instance, so it converts
		/// from the original unit even though ret's unit is already set to toUnits.
		/// </summary>
		public IScanPerimeterSettings ConvertToUnits( UnitOfLength.UnitType toUnits )
		{
			var ret = new ScanPerimeterSettings( this );
			ret._lengthUnitType = toUnits;
			ConvertLength( ref ret._growShrinkWidth, toUnits );
			ConvertLength( ref ret._pointToPointSpacing, toUnits );
			return ret;
		}

		/// <summary>
		/// Defaults are 20 spacing and 1 width in millimetres; a null scanType becomes the enum's
		/// default value. Converting to inches turns 20 mm into about 0.787.
		/// </summary>
		public static IScanPerimeterSettings CreateDefault( ScanType? scanType, UnitOfLength.UnitType toUnits = UnitOfLength.UnitType.Inches )
		{
			 return new ScanPerimeterSettings()
			{
				PointToPointSpacing = 20,
				SignalFilter = SignalFilter.Medium,
				GrowShrinkWidth = 1,
				ScanType = scanType.GetValueOrDefault(),
				LengthUnitType = UnitOfLength.UnitType.Millimeters
			} .ConvertToUnits( toUnits );
		}

		#region IScanPerimeterSettings Members

		public double GrowShrinkWidth { get => _growShrinkWidth; set => _growShrinkWidth = value; }
		public double PointToPointSpacing { get => _pointToPointSpacing; set => _pointToPointSpacing = value; }
		public SignalFilter SignalFilter { get => _signalFilter; set => _signalFilter = value; }
		public ScanType ScanType { get => _scanType; set => _scanType = value; }
		/// <summary>
		/// The private setter means the unit changes only through ConvertToUnits, which keeps the
		/// lengths consistent with it.
		/// </summary>
		public UnitOfLength.UnitType LengthUnitType { get => _lengthUnitType; private set => _lengthUnitType = value; }
		#endregion

		public void Serialize( BlurSerializer s )
		{
			s.Write( _growShrinkWidth );
			s.Write( _pointToPointSpacing );
			s.Write( _signalFilter );
			s.Write( _scanType );
			s.Write( _lengthUnitType );
		}

		/// <summary>
		/// Reads the fields in the exact order Serialize writes them.
		/// </summary>
		protected ScanPerimeterSettings( BlurSerializer s )
		{
			_growShrinkWidth = s.ReadDouble();
			_pointToPointSpacing = s.ReadDouble();
			_signalFilter = s.Read<SignalFilter>();
			_scanType = s.Read<ScanType>();
			_lengthUnitType = s.Read<UnitOfLength.UnitType>();
		}

		/// <summary>
		/// Converts from this instance's current unit to toUnits, writing the result through the
		/// reference.
		/// </summary>
		void ConvertLength( ref double value, UnitOfLength.UnitType toUnits )
		{
			value = UnitOfLength.Convert( value, _lengthUnitType, toUnits );
		}
	}
}
