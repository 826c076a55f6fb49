/*
 * Parses a line's end point and length from import columns on top of the position and rotation
 * fields handled by the base chain, and fills preview entries for them. SetData tries the base
 * first and returns its result unchanged when true. Otherwise it parses the value as a double with
 * the given culture and stores it only if parsing succeeded. SetValueOnPreview follows the same
 * base-first order and adds one dictionary entry per handled field.
 */
using GARSALIA.Core;
using System.Collections.Generic;
using System.Globalization;

namespace GARSALIA.Data.Metrology.Import
{
    public class LineImportResult : PhysToyImportResultsBase
    {
        public NVector3 EndPoint { get; private set; }

        public double Length { get; private set; }

        public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
        {
            //check if base class can understand this field first.
            bool result = base.SetData(value, customCultureInfo, field);

            if (result)
                return true;
            switch (field)
            {
                case ImportField.EndX:
                    result = TryParseDouble(value, customCultureInfo, out double xEndDouble);
                    // Each end coordinate rebuilds EndPoint from the new value plus the two
                    // current components, so X, Y and Z can be set in separate calls in any order
                    // without erasing each other.
                    if (result)
                        EndPoint = new NVector3(xEndDouble, EndPoint.y, EndPoint.z);
                    break;
                case ImportField.EndY:
                    result = TryParseDouble(value, customCultureInfo, out double yEndDouble);
                    if (result)
                        EndPoint = new NVector3(EndPoint.x, yEndDouble, EndPoint.z);
                    break;
                case ImportField.EndZ:
                    result = TryParseDouble(value, customCultureInfo, out double zEndDouble);
                    if (result)
                        EndPoint = new NVector3(EndPoint.x, EndPoint.y, zEndDouble);
                    break;
                case ImportField.Length:
                    result = TryParseDouble(value, customCultureInfo, out double length);
                    if (result)
                        Length = length;
                    break;
            }

            // An unknown field keeps the false from the base call, telling the caller the field
            // was not handled.
            return result;
        }

        protected override bool SetValueOnPreview(ImportField field, ref object previewResult, UnitsProfile fileUnits, UnitsProfile displayUnits)
        {
            if (base.SetValueOnPreview(field, ref previewResult, fileUnits, displayUnits))
                return true;

            switch (field)
            {
                case ImportField.EndX:
                    ((IDictionary<string, object>)previewResult)[Strings.EndX] = EndPoint.x.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
                case ImportField.EndY:
                    ((IDictionary<string, object>)previewResult)[Strings.EndY] = EndPoint.y.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
                case ImportField.EndZ:
                    ((IDictionary<string, object>)previewResult)[Strings.EndZ] = EndPoint.z.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
                case ImportField.Length:
                    ((IDictionary<string, object>)previewResult)[Strings.Length] = Length.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
            }

            return false;
        }
    }
}
