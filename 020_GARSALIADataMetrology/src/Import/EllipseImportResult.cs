/*
 * Parses ellipse size columns from an import row into two radii and writes them into a preview
 * dictionary. Both overrides ask the base class first and only handle a field the base rejected,
 * so a field the base chain understands never reaches the switch here. Diameter columns are halved
 * into the same radius properties that the radius columns set, so whichever of the two arrives
 * last wins.
 */
using GARSALIA.Core;
using System.Collections.Generic;
using System.Globalization;

namespace GARSALIA.Data.Metrology.Import
{
	public class EllipseImportResult : PhysToyImportResultsBase
	{
		public double MajorRadius { get; private set; }

		public double MinorRadius { get; private set; }

		public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
		{
			//check if base class can understand this field first.
			bool result = base.SetData(value, customCultureInfo, field);

			if (result)
				return true;
			switch (field)
			{
				case ImportField.MajorRadius:
					result = TryParseDouble(value, customCultureInfo, out double majorRadius);
					if (result)
						MajorRadius = majorRadius;
					break;
				case ImportField.MinorRadius:
					result = TryParseDouble(value, customCultureInfo, out double minorRadius);
					if (result)
						MinorRadius = minorRadius;
					break;
				case ImportField.MajorDiameter:
					result = TryParseDouble(value, customCultureInfo, out double majorDiameter);
					if (result)
						MajorRadius = majorDiameter / 2.0d;
					break;
				case ImportField.MinorDiameter:
					result = TryParseDouble(value, customCultureInfo, out double minorDiameter);
					if (result)
						MinorRadius = minorDiameter / 2.0d;
					break;
				default:
					break;
			}

			return result;
		}

		protected override bool SetValueOnPreview(ImportField field, ref object previewResult, UnitsProfile fileUnits, UnitsProfile displayUnits)
		{
			if (base.SetValueOnPreview(field, ref previewResult, fileUnits, displayUnits))
				return true;

			switch (field)
			{
				case ImportField.MajorRadius:
				case ImportField.MajorDiameter:
					((IDictionary<string, object>)previewResult)[Strings.Major_Radius] = MajorRadius.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
					return true;
				case ImportField.MinorRadius:
				case ImportField.MinorDiameter:
					((IDictionary<string, object>)previewResult)[Strings.Minor_Radius] = MinorRadius.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
					return true;
			}

			return false;
		}
	}
}
