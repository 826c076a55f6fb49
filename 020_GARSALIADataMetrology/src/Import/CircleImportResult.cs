/*
 * Parses one field value at a time into a circle result, letting the base class try each field
 * first and only then handling Radius or Diameter, both of which are stored as a radius. For the
 * preview, the base again fills the shared fields first. Then the radius, or a diameter rebuilt
 * from it, is written after conversion from file to display length units.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Import;

public class CircleImportResult : PhysToyImportResultsBase
{
	public double Radius { get; private set; }

	public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
	{
		bool handled = base.SetData(value, customCultureInfo, field);
		if (handled)
		{
			return true;
		}
		switch (field)
		{
		case ImportField.Radius:
		{
			handled = TryParseDouble(value, customCultureInfo, out var radius);
			if (handled)
			{
				Radius = radius;
			}
			break;
		}
		case ImportField.Diameter:
		{
			handled = TryParseDouble(value, customCultureInfo, out var diameter);
			if (handled)
			{
				// A diameter of 10 stores a radius of 5, so Radius and Diameter overwrite each
				// other and whichever is set last wins.
				Radius = diameter / 2.0;
			}
			break;
		}
		}
		// Fields that neither the base nor this switch claims return false, as does a value that
		// fails to parse.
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
		case ImportField.Radius:
			((IDictionary<string, object>)previewResult)[Strings.Radius] = Radius.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
			return true;
		case ImportField.Diameter:
			((IDictionary<string, object>)previewResult)[Strings.Diameter] = (2.0 * Radius).Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
			return true;
		default:
			return false;
		}
	}
}
