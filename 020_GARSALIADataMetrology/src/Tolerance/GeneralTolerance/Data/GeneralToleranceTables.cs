using System;
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

#nullable enable

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data
{
	/// <summary>
	/// Holds a collection of tolerance tables including custom tolerance, ISO 2768 – T1 tolerances, and ISO 2768 – T2 tolerances.
	/// </summary>
	/// <remarks>If you regenerate this file (e.g. after changes to GeneralToleranceTables, you will certainly
	/// have to re-edit the values for <see cref="MinimumNominalValue"/>
	/// </remarks>
	[Blur("GeneralToleranceTables")]
	public class GeneralToleranceTables : IBlurSerializable, INotifyPropertyChanged
	{
		#region Properties

		/// <summary>
		/// Gets the default instance of <see cref="GeneralToleranceTables"/> initialized with standard ISO tolerance tables.
		/// </summary>
		public static readonly GeneralToleranceTables Default = CreateDefaultTables();

		/// <summary>
		/// The default tables (in Building units) reveal the minimum length nominal value for which the tolerances (e.g., for 'Linear Dimensions' tolerances) are defined
		/// </summary>
		private const double MinimumRowValueInMillimeters = 0.5;
		/// <summary>
		/// Gets the minimum allowed row value for tolerance tables, converted from millimeters into the default length units.
		/// </summary>
		public static readonly double MinimumNominalValue = UnitOfLength.Convert(MinimumRowValueInMillimeters,
			UnitOfLength.UnitType.Millimeters, UnitsProfile.Default.LengthUnits);

		/// <exclude />
		public LengthAndAngleToleranceTable LinearDimensions { get; private set; }
		/// <exclude />
		public LengthAndAngleToleranceTable ExternalRadiusAndChamferHeights { get; private set; }
		/// <exclude />

		#endregion
		
		public LengthAndAngleToleranceTable AngularDimensions { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceTable StraightnessAndFlatness { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceTable Runout { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceTable Symmetry { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceTable Perpendicularity { get; private set; }

		/// <summary>
		/// We need to (de)serialize these values for when they may be modified by a user
		/// </summary>
		/// <param name="s"></param>
		protected GeneralToleranceTables(BlurSerializer s)
		{
			// Read order must match Serialize, because the tables are stored so that user edits
			// survive.
			LinearDimensions 				= (LengthAndAngleToleranceTable)s.ReadObject();
			ExternalRadiusAndChamferHeights = (LengthAndAngleToleranceTable)s.ReadObject();
			AngularDimensions 				= (LengthAndAngleToleranceTable)s.ReadObject();
			StraightnessAndFlatness 		= (FormAndPositionToleranceTable)s.ReadObject();
			Runout 							= (FormAndPositionToleranceTable)s.ReadObject();
			Symmetry 						= (FormAndPositionToleranceTable)s.ReadObject();
			Perpendicularity 				= (FormAndPositionToleranceTable)s.ReadObject();
		}

		private GeneralToleranceTables()
		{

		}

		#region Methods

		/// <exclude />
		public void Serialize(BlurSerializer s)
		{
			// Write order is the stored format; keep it in step with the deserialization
			// constructor.
			s.Write(LinearDimensions);
			s.Write(ExternalRadiusAndChamferHeights);
			s.Write(AngularDimensions);
			s.Write(StraightnessAndFlatness);
			s.Write(Runout);
			s.Write(Symmetry);
			s.Write(Perpendicularity);
		}

		/// <summary>
		/// Creates the default tables from the ISO 2768 T1 and T2 tables, converted into building units.
		/// </summary>
		/// <returns></returns>
		private static GeneralToleranceTables CreateDefaultTables()
		{
			// Source tables hold millimetres and degrees and are converted in place just below,
			// before the instance is published as Default.
			var generalToleranceTables = new GeneralToleranceTables()
			{
				LinearDimensions = DIN_ISO_2768_T1.LinearDimensionsTable_mm,//Default values are in mm because of convenience when editing the enum,
				ExternalRadiusAndChamferHeights = DIN_ISO_2768_T1.ExternalRadiusAndChamferHeightsTable_mm,//Default values are in mm because of convenience when editing the enum,
				AngularDimensions = DIN_ISO_2768_T1.AngularDimensionsTable_degrees,
				StraightnessAndFlatness = DIN_ISO_2768_T2.StraightnessAndFlatness_mm,//Default values are in mm because of convenience when editing the enum,
				Perpendicularity = DIN_ISO_2768_T2.Perpendicularity_mm,//Default values are in mm because of convenience when editing the enum,
				Symmetry = DIN_ISO_2768_T2.Symmetry_mm,//Default values are in mm because of convenience when editing the enum,
				Runout = DIN_ISO_2768_T2.Runout_mm//Default values are in mm because of convenience when editing the enum
			};

			// Must run exactly once: Convert rewrites the row values in place, so a second call
			// would scale them again.
			ConvertToBuildingUnits(generalToleranceTables);

			return generalToleranceTables;
		}

		/// <summary>
		/// Given a initialized instance of <see cref="GeneralToleranceTables"/>, also known as the database format,
		/// convert those GeneralToleranceTables units into building units.
		/// </summary>
		/// <param name="t">The tolerances to be converted.  Both linear and angular units.</param>
		private static void ConvertToBuildingUnits(GeneralToleranceTables t)
		{
			// Six of the tables are length tables and convert from millimetres; the form and
			// position tables hold lengths as well.
			ConvertToBuildingLengthUnits(t.LinearDimensions, UnitOfLength.UnitType.Millimeters);
			ConvertToBuildingLengthUnits(t.ExternalRadiusAndChamferHeights, UnitOfLength.UnitType.Millimeters);
			ConvertToBuildingLengthUnits(t.StraightnessAndFlatness, UnitOfLength.UnitType.Millimeters);
			ConvertToBuildingLengthUnits(t.Perpendicularity, UnitOfLength.UnitType.Millimeters);
			ConvertToBuildingLengthUnits(t.Symmetry, UnitOfLength.UnitType.Millimeters);
			ConvertToBuildingLengthUnits(t.Runout, UnitOfLength.UnitType.Millimeters);

			// Only the angular table converts from degrees to the profile angle units.
			ConvertToBuildingAngleUnits(t.AngularDimensions, UnitOfAngle.UnitType.Degrees);
		}

		/// <summary>
		/// Given a table of tolerances (specifically the rows of values) and the units of those values, convert them into the building units.
		/// </summary>
		/// <param name="table">The <see cref="LengthAndAngleToleranceTable"/> containing the row of parameters to convert to Building units.</param>
		/// <param name="tableUnits">The general units for the table parameters (e.g., mm, ft, etc.)</param>
		private static void ConvertToBuildingLengthUnits(IToleranceTable table, UnitOfLength.UnitType tableUnits)
		{
			// Convert mutates the given table, so any other holder of these same table objects
			// sees the converted values too.
			table.Convert(BuildingLengthUnitsConverter(tableUnits));
		}

		/// <summary>
		/// Given a table of tolerances (specifically the rows of values) and the units of those values, convert them into the building units.
		/// </summary>
		/// <param name="table">The <see cref="LengthAndAngleToleranceTable"/> containing the row of parameters to convert to Building units.</param>
		/// <param name="tableUnits">The general units for the table parameters (e.g., mm, ft, etc.)</param>
		private static void ConvertToBuildingAngleUnits(IToleranceTable table, UnitOfAngle.UnitType tableUnits)
		{
			table.Convert(BuildingAngleUnitsConverter(tableUnits));
		}
		
		/// <summary>
		/// Gets a function which, given a double value, converts the given value into the building units.
		/// </summary>
		/// <param name="tableUnits">The table units.</param>
		private static Func<double, double> BuildingLengthUnitsConverter(UnitOfLength.UnitType tableUnits)
		{
			// Units are read from UnitsProfile.Default each time the function runs, not once when
			// it is created.
			return val => UnitOfLength.Convert(val, tableUnits, UnitsProfile.Default.LengthUnits);
		}
		
		/// <summary>
		/// Gets a function which, given a double value, converts the given value into the building units.
		/// </summary>
		/// <param name="angleUnits">The angle units.</param>
		private static Func<double, double> BuildingAngleUnitsConverter(UnitOfAngle.UnitType angleUnits)
		{
			// Same late read of UnitsProfile.Default, here for angle units.
			return val => UnitOfAngle.Convert(val, angleUnits, UnitsProfile.Default.AngleUnits);
		}
		#endregion

		#region OnNotifyPropertyChanged
		/// <summary>
		/// Property Changed handler used by data binding
		/// </summary>
		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// PropertyName defaults to the caller's member name, so setters can call this with no
		/// argument.
		/// </summary>
		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
