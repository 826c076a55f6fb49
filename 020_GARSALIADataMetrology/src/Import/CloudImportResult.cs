/*
 * Builds one point-cloud record from parsed text fields and turns it back into a preview row.
 * SetData is called once per field. Coordinates and direction components go into private fields,
 * while optional values such as intensity, quality, error and the boundary flag set their matching
 * Has flag only when they parse. GeneratePreviewForData then walks the fields chosen for import
 * and asks SetValueOnPreview to add one property each to an ExpandoObject, converting coordinates
 * between length units.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Import;

public class CloudImportResult : ImportResultBase
{
	private double _x;

	private double _y;

	private double _z;

	/// <summary>
	/// Direction components are single-precision, so the doubles parsed for I, J and K lose
	/// precision when stored.
	/// </summary>
	private float _normX;

	private float _normY;

	private float _normZ;

	public NVector3 Point => new NVector3(_x, _y, _z);

	/// <summary>
	/// The vector is normalized on each read, so stored components 0, 3, 4 come back as 0, 0.6, 0.8
	/// while the fields keep the parsed values.
	/// </summary>
	public NVector3f Direction => new NVector3f(_normX, _normY, _normZ).Normalize();

	public bool HasDirection { get; private set; }

	public byte Intensity { get; private set; }

	public bool HasIntensity { get; private set; }

	public byte Quality { get; private set; }

	public bool HasQuality { get; private set; }

	public double Error { get; private set; }

	public bool HasError { get; private set; }

	public bool IsBoundary { get; private set; }

	public bool HasBoundaries { get; private set; }

	public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
	{
		// Ignored columns count as handled so they are not reported as parse failures.
		if (field == ImportField.Ignored)
		{
			return true;
		}
		bool result = false;
		switch (field)
		{
		case ImportField.X:
			result = TryParseDouble(value, customCultureInfo, out var x);
			if (result)
			{
				_x = x;
			}
			break;
		case ImportField.Y:
			result = TryParseDouble(value, customCultureInfo, out var y);
			if (result)
			{
				_y = y;
			}
			break;
		case ImportField.Z:
			result = TryParseDouble(value, customCultureInfo, out var z);
			if (result)
			{
				_z = z;
			}
			break;
		case ImportField.I:
			result = TryParseDouble(value, customCultureInfo, out var i);
			if (result)
			{
				HasDirection = true;
				_normX = (float)i;
			}
			break;
		case ImportField.J:
			result = TryParseDouble(value, customCultureInfo, out var j);
			if (result)
			{
				HasDirection = true;
				_normY = (float)j;
			}
			break;
		case ImportField.K:
			result = TryParseDouble(value, customCultureInfo, out var k);
			if (result)
			{
				HasDirection = true;
				_normZ = (float)k;
			}
			break;
		case ImportField.Intensity:
			// Intensity and quality are parsed without the custom culture, so values outside 0 to
			// 255 or with decimals return false and leave the Has flag unset.
			result = byte.TryParse(value, out var intensity);
			if (result)
			{
				HasIntensity = true;
				Intensity = intensity;
			}
			break;
		case ImportField.Quality:
			result = byte.TryParse(value, out var quality);
			if (result)
			{
				HasQuality = true;
				Quality = quality;
			}
			break;
		case ImportField.Error:
			result = TryParseDouble(value, customCultureInfo, out var error);
			if (result)
			{
				HasError = true;
				Error = error;
			}
			break;
		case ImportField.IsBoundaryPoint:
			// Only the integer 1 marks a boundary point; any other integer parses but sets
			// IsBoundary to false.
			result = int.TryParse(value, out var boundaryFlag);
			if (result)
			{
				HasBoundaries = true;
				IsBoundary = boundaryFlag == 1;
			}
			break;
		case ImportField.Folder:
			// The value is passed by reference so the helper can rewrite it before it becomes the
			// group name; this case always reports success.
			StringHelper.GetFromCSV(ref value);
			result = true;
			base.GroupName = value;
			break;
		}
		// Fields with no case here, Name among them, return false.
		return result;
	}

	public override dynamic GeneratePreviewForData(FileParseDetails parseDetails)
	{
		dynamic result = new ExpandoObject();
		foreach (ImportField item in parseDetails.FieldsToImport)
		{
			// The return value is ignored, so fields without a preview case simply add nothing to
			// the row.
			SetValueOnPreview(item, ref result, parseDetails.FileUnits, parseDetails.DisplayUnits);
		}
		return result;
	}

	/// <summary>
	/// Name and Folder use Add on the dictionary view, which throws ArgumentException if the key
	/// already exists, whereas the member assignments below overwrite. Only X, Y and Z are
	/// unit-converted; the other values are copied as stored.
	/// </summary>
	protected virtual bool SetValueOnPreview(ImportField field, ref dynamic previewResult, UnitsProfile fileUnits, UnitsProfile displayUnits)
	{
		switch (field)
		{
		case ImportField.Name:
			((IDictionary<string, object>)previewResult).Add(Strings.Name, base.Name);
			return true;
		case ImportField.X:
			previewResult.X = Point.x.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
			return true;
		case ImportField.Y:
			previewResult.Y = Point.y.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
			return true;
		case ImportField.Z:
			previewResult.Z = Point.z.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
			return true;
		case ImportField.I:
			previewResult.i = Direction.x;
			return true;
		case ImportField.J:
			previewResult.j = Direction.y;
			return true;
		case ImportField.K:
			previewResult.k = Direction.z;
			return true;
		case ImportField.Intensity:
			previewResult.Intensity = Intensity;
			return true;
		case ImportField.Quality:
			previewResult.Quality = Quality;
			return true;
		case ImportField.Error:
			previewResult.Error = Error;
			return true;
		case ImportField.IsBoundaryPoint:
			previewResult.IsBoundaryPoint = IsBoundary;
			return true;
		case ImportField.Folder:
			((IDictionary<string, object>)previewResult).Add(Strings.Group_Name, base.GroupName);
			return true;
		default:
			return false;
		}
	}
}
