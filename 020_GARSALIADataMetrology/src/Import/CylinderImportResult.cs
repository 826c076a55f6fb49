/*
 * Extends the circle result with a Length field. Each call tries the circle handling, and through
 * it the base, first, so radius and diameter behave exactly as for a circle. Only an unclaimed
 * Length is parsed here, and the preview adds it converted to display length units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Import;

public class CylinderImportResult : CircleImportResult
{
	public double Length { get; private set; }

	public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
	{
		bool handled = base.SetData(value, customCultureInfo, field);
		if (handled)
		{
			return true;
		}
		if (field == ImportField.Length)
		{
			handled = TryParseDouble(value, customCultureInfo, out var length);
			if (handled)
			{
				Length = length;
			}
		}
		return handled;
	}

	protected override bool SetValueOnPreview(ImportField field, ref dynamic previewResult, UnitsProfile fileUnits, UnitsProfile displayUnits)
	{
		if (base.SetValueOnPreview(field, ref previewResult, fileUnits, displayUnits))
		{
			return true;
		}
		if (field == ImportField.Length)
		{
			((IDictionary<string, object>)previewResult)[Strings.Length] = Length.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
			return true;
		}
		return false;
	}
}
