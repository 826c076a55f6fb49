using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data
{
	/// <summary>
	/// Implements the general Tolerance object
	/// </summary>
	/// <seealso cref="IBlurSerializable" />
	/// <seealso cref="IGeneralTolerances" />
	[Blur("GeneralTolerances")]
	public class GeneralTolerances : IGeneralTolerances, IBlurSerializable
	{
		#region Constructors
		/// <summary>
		/// deserialization constructor
		/// </summary>
		/// <param name="s">The serialized BlurSerializer </param>
		protected GeneralTolerances(BlurSerializer s)
		{
			// Fields are read back in exactly the order Serialize writes them; reordering either
			// side, or inserting a field, misreads every stored file.
			LinearDimensions 				= (ToleranceDeviationSettings)s.ReadObject();
			ExternalRadiusAndChamferHeights = (ToleranceDeviationSettings)s.ReadObject();
			AngularDimensions 				= (ToleranceDeviationSettings)s.ReadObject();
			StraightnessAndFlatness 		= (FormAndPositionToleranceSettings)s.ReadObject();
			Runout 							= (FormAndPositionToleranceSettings)s.ReadObject();
			Symmetry 						= (FormAndPositionToleranceSettings)s.ReadObject();
			Perpendicularity 				= (FormAndPositionToleranceSettings)s.ReadObject();
		}

		private GeneralTolerances()
		{

		}

		/// <summary>
		/// Copy constructor for the <see cref="GeneralTolerances"/> class.
		/// This constructor initializes the new instance with the same values as the provided <see cref="GeneralTolerances"/> instance.
		/// <param name="g">The <see cref="GeneralTolerances"/> instance to copy.</param>
		/// </summary>
		public GeneralTolerances(GeneralTolerances g)
		{
			// References are shared, not cloned, so editing a settings object through the copy
			// also changes the source instance.
			LinearDimensions = g.LinearDimensions;
			ExternalRadiusAndChamferHeights = g.ExternalRadiusAndChamferHeights;
			AngularDimensions = g.AngularDimensions;
			StraightnessAndFlatness = g.StraightnessAndFlatness;
			Runout = g.Runout;
			Symmetry = g.Symmetry;
			Perpendicularity = g.Perpendicularity;
		}

		#endregion

		#region Properties

		/// <exclude />
		public ToleranceDeviationSettings LinearDimensions { get; private set; }
		/// <exclude />
		public ToleranceDeviationSettings ExternalRadiusAndChamferHeights { get; private set; }
		/// <exclude />
		public ToleranceDeviationSettings AngularDimensions { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceSettings StraightnessAndFlatness { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceSettings Runout { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceSettings Symmetry { get; private set; }
		/// <exclude />
		public FormAndPositionToleranceSettings Perpendicularity { get; private set; }


		#endregion

		#region Methods

		/// <exclude />
		public void Serialize(BlurSerializer s)
		{
			// Write order is the stored format and must match the deserialization constructor
			// field for field.
			s.Write(LinearDimensions);
			s.Write(ExternalRadiusAndChamferHeights);
			s.Write(AngularDimensions);
			s.Write(StraightnessAndFlatness);
			s.Write(Runout);
			s.Write(Symmetry);
			s.Write(Perpendicularity);
		}

		/// <summary>
		/// Gives a copy of <see cref="Default"/> property.
		/// </summary>
		public static IGeneralTolerances DefaultCopy => Default.MakeCopy();

		/// <summary>
		/// Built once per process; callers get DefaultCopy so this shared instance is never handed
		/// out for editing.
		/// </summary>
		private static readonly IGeneralTolerances Default = CreateDefault();

		private static GeneralTolerances CreateDefault()
		{
			var generalTolerances = new GeneralTolerances();

			// Basic length units are taken here as millimetres, so one micron is 0.001; for
			// example 5 * 0.001 gives a symmetric ±0.005 length tolerance.
			const double unitsInMicron = 0.001;

			var defaultLength = SetToleranceDeviation.CreateSymmetric(5 * unitsInMicron); //+-5 um, in basic units
			var defaultAngle = SetToleranceDeviation.CreateSymmetric(1); // 1 deg
			// 1.25 microns, or 0.00125 in basic units, is used as the upper bound for every form
			// and position group.
			const double defaultForm = 1.25*unitsInMicron;

			generalTolerances.CreateDefaults(defaultLength, defaultAngle, defaultForm);

			return generalTolerances;
		}

		/// <summary>
		/// Creates an <see cref="IGeneralTolerances"/> instance using the specified default tolerance values.
		/// </summary>
		/// <param name="defaultLength">The default linear tolerance value (e.g., length, radius, chamfer height).</param>
		/// <param name="defaultAngle">The default angular tolerance value.</param>
		/// <param name="defaultForm">The default form and position tolerance value.</param>
		/// <returns>A new instance of <see cref="IGeneralTolerances"/> populated with the provided default tolerance values.</returns>
		public static IGeneralTolerances CreateUsingDefaults(SetToleranceDeviation defaultLength, SetToleranceDeviation defaultAngle, double defaultForm)
		{
			var generalTolerances = new GeneralTolerances();

			generalTolerances.CreateDefaults(defaultLength, defaultAngle, defaultForm);

			return generalTolerances;
		}

		private void CreateDefaults
			(SetToleranceDeviation defaultLength, SetToleranceDeviation defaultAngle, double defaultForm)
		{
			// Linear dimensions and external radius/chamfer height share the same length
			// deviation; only the table and the tolerance type differ.
			LinearDimensions = CreateDefaultSettings(defaultLength, ToleranceType.LinearDimension);
			ExternalRadiusAndChamferHeights = CreateDefaultSettings(defaultLength, ToleranceType.ExternalRadiusChamferHeight);
			AngularDimensions = CreateDefaultSettings(defaultAngle, ToleranceType.Angular);
			// The four form and position groups all receive the same single upper value,
			// defaultForm.
			StraightnessAndFlatness = CreateDefaultSettings(defaultForm, ToleranceType.StraightnessAndFlatness);
			Runout = CreateDefaultSettings(defaultForm, ToleranceType.Runout);
			Symmetry = CreateDefaultSettings(defaultForm, ToleranceType.Symmetry);
			Perpendicularity = CreateDefaultSettings(defaultForm, ToleranceType.Perpendicularity);
		}

		/// <summary>
		/// Defaults are Medium for length and angle and class K for form and position; they pick
		/// the row class from the shared default tables.
		/// </summary>
		private const LengthAndAngleToleranceClass _defaultLengthAndAngleToleranceClass = LengthAndAngleToleranceClass.Medium;
		private const FormAndPositionToleranceClass _defaultFormAndPositionToleranceClass = FormAndPositionToleranceClass.K;

		private static FormAndPositionToleranceSettings CreateDefaultSettings
			(double defaultFormTol, ToleranceType tableType)
		{
			// The cast requires GetTable to return a FormAndPositionToleranceTable for tableType;
			// passing a length or angle type here fails at run time.
			return ToleranceSettingsBuilder.CreateToleranceSettings
				(
					(FormAndPositionToleranceTable)GeneralToleranceTables.Default.GetTable(tableType),
					_defaultFormAndPositionToleranceClass,
					null,
					new SetHighTolerance(defaultFormTol)
				);
		}

		/// <summary>
		/// The overload is chosen by the argument type: a SetToleranceDeviation selects the
		/// length/angle tables and a double selects the form tables.
		/// </summary>
		private static ToleranceDeviationSettings CreateDefaultSettings
			(SetToleranceDeviation defaultCustom, ToleranceType tableType)
		{
			// The cast requires tableType to be a length or angle type; a form type throws
			// InvalidCastException.
			return ToleranceSettingsBuilder.CreateToleranceSettings
				(
					(LengthAndAngleToleranceTable)GeneralToleranceTables.Default.GetTable(tableType),
					_defaultLengthAndAngleToleranceClass,
					null,
					defaultCustom
				);
		}

		#endregion
	}

	/// <summary>
	/// Helper queries and lookups keyed on ToleranceType for the general tolerance tables.
	/// </summary>
	public static class GeneralTolerancesExtension
	{
		#region Type Queries

		/// <summary>
		/// Determines whether the specified <see cref="ToleranceType"/> is part of the Form or Position tolerance group
		/// (e.g., Straightness and Flatness, Perpendicularity, Symmetry, Runout).
		/// </summary>
		/// <param name="tableType">The <see cref="ToleranceType"/> to check.</param>
		/// <returns><see langword="true"/> if the tolerance type is a form or position tolerance; otherwise, <see langword="false"/>.</returns>
		public static bool IsFormOrPositionTable(this ToleranceType tableType)
		{
			return tableType
				is ToleranceType.StraightnessAndFlatness
				or ToleranceType.Perpendicularity
				or ToleranceType.Symmetry
				or ToleranceType.Runout;
		}

		/// <summary>
		/// Determines whether the specified <see cref="ToleranceType"/> represents an angular tolerance,
		/// including secondary angular tolerances.
		/// </summary>
		/// <param name="tableType">The <see cref="ToleranceType"/> to check.</param>
		/// <returns><see langword="true"/> if the tolerance type is angular; otherwise, <see langword="false"/>.</returns>
		public static bool UsesAngularUnits(this ToleranceType tableType)
		{
			// SecondaryAngular counts as angular here even though GetTable has no table for it and
			// throws.
			return tableType is ToleranceType.Angular or ToleranceType.SecondaryAngular;
		}

		#endregion

		/// <summary>
		/// Retrieves the specific tolerance table from the provided set based on the <see cref="ToleranceType"/>.
		/// </summary>
		/// <param name="toleranceTables">The container holding all available tolerance tables.</param>
		/// <param name="tableType">The type of tolerance table to retrieve (e.g., <see cref="ToleranceType.LinearDimension"/>).</param>
		/// <returns>The corresponding <see cref="IToleranceTable"/> instance.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Thrown when the <paramref name="tableType"/> is not a recognized value.
		/// </exception>
		public static IToleranceTable GetTable(this GeneralToleranceTables toleranceTables, ToleranceType tableType)
		{
			// Only the seven table types are mapped; any other value, including SecondaryAngular,
			// throws ArgumentOutOfRangeException.
			return tableType switch
			{
				ToleranceType.LinearDimension			=> toleranceTables.LinearDimensions,
				ToleranceType.ExternalRadiusChamferHeight		=> toleranceTables.ExternalRadiusAndChamferHeights,
				ToleranceType.Angular					=> toleranceTables.AngularDimensions,
				ToleranceType.StraightnessAndFlatness	=> toleranceTables.StraightnessAndFlatness,
				ToleranceType.Perpendicularity			=> toleranceTables.Perpendicularity,
				ToleranceType.Symmetry					=> toleranceTables.Symmetry,
				ToleranceType.Runout					=> toleranceTables.Runout,
				_										=> throw new ArgumentOutOfRangeException(nameof(tableType), tableType, null)
			};
		}
	}
}
