/*
 * Fills a cone result from text fields, letting the base class try each field first and keeping
 * Length and ApexAngle only when the base did not claim them. Preview output follows the same
 * order, adding the length converted between length units and the apex angle converted between
 * angle units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Import;

public class ConeImportResult : PhysToyImportResultsBase
{
	public double Length { get; private set; }

	public double ApexAngle { get; private set; }

	public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
	{
		bool handled = base.SetData(value, customCultureInfo, field);
		if (handled)
		{
			return true;
		}
		switch (field)
		{
		case ImportField.Length:
		{
			handled = TryParseDouble(value, customCultureInfo, out var length);
			if (handled)
			{
				Length = length;
			}
			break;
		}
		case ImportField.ApexAngle:
		{
			handled = TryParseDouble(value, customCultureInfo, out var apexAngle);
			if (handled)
			{
				ApexAngle = apexAngle;
			}
			break;
		}
		}
		// A value that fails to parse returns false and leaves the earlier property value in
		// place.
		return handled;
	}

	protected override bool SetValueOnPreview(ImportField field, ref dynamic previewResult, UnitsProfile fileUnits, UnitsProfile displayUnits)
	{
		if (base.SetValueOnPreview(field, ref previewResult, fileUnits, displayUnits))
		{
			return true;
		}
		switch (field)
		{
		case ImportField.Length:
			((IDictionary<string, object>)previewResult)[Strings.Length] = Length.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
			return true;
		case ImportField.ApexAngle:
			((IDictionary<string, object>)previewResult)[Strings.Apex_Angle] = ApexAngle.Convert(fileUnits.AngleUnits, displayUnits.AngleUnits);
			return true;
		default:
			return false;
		}
	}
}
