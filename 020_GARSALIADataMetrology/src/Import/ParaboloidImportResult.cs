/*
 * Adds a paraboloid's length and focal length to the shared point-and-rotation import fields,
 * parsing each from text and later writing both into the preview. Fields the base chain handles
 * are consumed there first.
 */
using GARSALIA.Core;
using System.Collections.Generic;
using System.Globalization;

namespace GARSALIA.Data.Metrology.Import
{
	public class ParaboloidImportResult : PhysToyImportResultsBase
	{
		public double Length { get; private set; }

		public double FocalLength { get; private set; }

		public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
		{
			//check if base class can understand this field first.
			bool result = base.SetData(value, customCultureInfo, field);

			if (result)
				return true;
			switch (field)
			{
				case ImportField.Length:
					// Parsing uses the custom culture with thousands separators allowed, so
					// "1,250.5" under the invariant culture stores 1250.5, while a failed parse
					// keeps the old Length and returns false.
					result = TryParseDouble(value, customCultureInfo, out double length);
					if (result)
					{
						Length = length;
					}
					break;
				case ImportField.FocalLength:
					result = TryParseDouble(value, customCultureInfo, out double focalLength);
					if (result)
						FocalLength = focalLength;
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
				case ImportField.Length:
					((IDictionary<string, object>)previewResult)[Strings.Length] = Length.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
					return true;
				case ImportField.FocalLength:
					((IDictionary<string, object>)previewResult)[Strings.Focal_Length] = FocalLength.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
					return true;
			}

			// Returning false leaves unknown fields for whatever called this override.
			return false;
		}
	}
}
