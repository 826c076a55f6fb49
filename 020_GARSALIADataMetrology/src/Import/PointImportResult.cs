/*
 * Holds one parsed point row. The import pipeline calls SetData once per column, passing the raw
 * text and the field that column maps to, and then calls GeneratePreviewForData to build a display
 * row for the imported fields. Coordinates build up in Point one component at a time, while normal
 * components are kept in three separate doubles and are only combined and normalized when Normal
 * is read. SetData and SetValueOnPreview return false for fields they don't handle, so an override
 * can try its own fields after calling the base.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Import
{
    public abstract class PointImportBase : ImportResultBase
    {
        private double _normX;
        private double _normY;
        private double _normZ;

        public NVector3 Point { get; private set; }
        /// <summary>
        /// The normal is rebuilt and normalized on every read, so the raw I, J and K values need
        /// not be unit length; I=3, J=4, K=0 reads as (0.6, 0.8, 0).
        /// </summary>
        public NVector3 Normal
        {
            get => new NVector3(_normX, _normY, _normZ).Normalize();
        }


        /// <summary>
        /// Becomes true once any one of I, J or K parses, even if the other two never arrive and
        /// stay 0.
        /// </summary>
        public bool HasNormal { get; private set; }
        public DateTime? Timestamp { get; private set; }

        public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
        {
            // Ignored columns count as handled, so they never report a parse failure.
            if (field == ImportField.Ignored) return true;
            var success = false;
            switch (field)
            {
                case ImportField.Name:
                    // The value is passed by ref, and whatever string the helper leaves in it is
                    // what gets stored.
                    StringHelper.GetFromCSV(ref value);
                    Name = value;
                    success = true;
                    break;
                case ImportField.X:
                    success = TryParseDouble(value, customCultureInfo, out var x);
                    // SetComponent's result is assigned back, so Point is rebuilt with one
                    // component replaced and the other two kept.
                    if (success) Point = Point.SetComponent(NVector3.Component.x, x);

                    break;
                case ImportField.Y:
                    success = TryParseDouble(value, customCultureInfo, out var y);
                    if (success) Point = Point.SetComponent(NVector3.Component.y, y);
                    break;
                case ImportField.Z:
                    success = TryParseDouble(value, customCultureInfo, out var z);
                    if (success) Point = Point.SetComponent(NVector3.Component.z, z);
                    break;
                case ImportField.I:
                    success = TryParseDouble(value, customCultureInfo, out var i);
                    if (success)
                    {
                        HasNormal = true;
                        _normX = i;
                    }
                    break;
                case ImportField.J:
                    success = TryParseDouble(value, customCultureInfo, out var j);
                    if (success)
                    {
                        HasNormal = true;
                        _normY = j;
                    }
                    break;

                case ImportField.K:
                    success = TryParseDouble(value, customCultureInfo, out var k);
                    if (success)
                    {
                        HasNormal = true;
                        _normZ = k;
                    }
                    break;
                case ImportField.Folder:
                    StringHelper.GetFromCSV(ref value);
                    success = true;
                    GroupName = value;
                    break;
                case ImportField.Timestamp:
                    success = TryParseDateTime(value, customCultureInfo, out var timestampResult);
                    if (success) Timestamp = timestampResult;
                    break;
                // End coordinates are not stored here and leave success false.
                case ImportField.EndX:
                    break;
                case ImportField.EndY:
                    break;
                case ImportField.EndZ:
                    break;

            }
            return success;
        }

        public override object GeneratePreviewForData(FileParseDetails parseDetails)
        {
            // The ExpandoObject is used as a dictionary for keys taken from localized strings, and
            // through dynamic for fixed member names.
            object previewResult = new ExpandoObject();
            foreach (var f in parseDetails.FieldsToImport)
                SetValueOnPreview(f, ref previewResult, parseDetails.FileUnits, parseDetails.DisplayUnits);
            return previewResult;
        }

        protected virtual bool SetValueOnPreview(ImportField field, ref object previewResult, UnitsProfile fileUnits, UnitsProfile displayUnits)
        {
            switch (field)
            {
                case ImportField.Name:
                    ((IDictionary<string, object>)previewResult).Add(Strings.Name, Name);
                    return true;
                case ImportField.X:
                    ((dynamic)previewResult).X = Point.x.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
                case ImportField.Y:
                    ((dynamic)previewResult).Y = Point.y.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
                case ImportField.Z:
                    ((dynamic)previewResult).Z = Point.z.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;

                case ImportField.I:
                    ((dynamic)previewResult).i = Normal.x;
                    return true;
                case ImportField.J:
                    ((dynamic)previewResult).j = Normal.y;
                    return true;
                case ImportField.K:
                    ((dynamic)previewResult).k = Normal.z;
                    return true;
                case ImportField.Folder:
                    ((IDictionary<string, object>)previewResult).Add(Strings.Group_Name, GroupName);
                    return true;
                case ImportField.Timestamp:
                    // The timestamp is formatted with the "G" pattern, using a culture built from
                    // the invariant culture's name; a missing timestamp stores null.
                    var ci = CultureInfo.CreateSpecificCulture(CultureInfo.InvariantCulture.Name);
                    ((IDictionary<string, object>)previewResult).Add(Strings.Timestamp, Timestamp?.ToString("G", ci));
                    return true;
            }

            return false;
        }
    }


    /// <summary>
    /// Adds nothing to CircleImportResult, so sphere rows use circle-row parsing unchanged.
    /// </summary>
    public class SphereImportResult : CircleImportResult
    {

    }

    /// <summary>
    /// A concrete point result with no additions, usable as the T of PointImportService.
    /// </summary>
    public class PointImportResult : PointImportBase
    {

    }
}
