/*
 * Extends the point import result with three rotation components, parsed from text into an
 * NAngleVector and written back out as preview entries. SetData and SetValueOnPreview each call
 * PointImportBase first and only look at rotation fields when it returns false, and every shape
 * result in this folder calls this class the same way before its own fields. The angle vector is
 * created only when a rotation value first parses, so it stays null for rows without rotation
 * columns.
 */
using GARSALIA.Core;
using System.Collections.Generic;
using System.Globalization;

namespace GARSALIA.Data.Metrology.Import
{
    /// <summary>
    /// Models objects that are generated in the CAD as per the modeling scheme used in the physical instrument toys. 
    /// In the simplest instnace it would be a point, but even that point has a vector3 location followed by a vector3 plan (NAngleVector) location. 
    /// </summary>
    public class PhysToyImportResultsBase : PointImportBase
    {
        /// <summary>
        /// Null until a RotationX, RotationY or RotationZ value parses; it is public and
        /// reassignable, so the preview code checks it for null.
        /// </summary>
        public NAngleVector AngleVector;

        public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
        {
            //check if base class can understand this field first.
            bool result = base.SetData(value, customCultureInfo, field);

            if (result)
                return true;
            switch (field)
            {
                case ImportField.RotationX:
                    result = TryParseDouble(value, customCultureInfo, out double rxDouble);
                    if (result)
                    {
                        // Created lazily so a row with only one rotation column still gets a
                        // vector, and the other components keep the constructor's values.
                        if (AngleVector == null)
                            AngleVector = new NAngleVector();
                        AngleVector.rX = rxDouble;
                    }
                    break;
                case ImportField.RotationY:
                    result = TryParseDouble(value, customCultureInfo, out double ryDouble);
                    if (result)
                    {
                        if (AngleVector == null)
                            AngleVector = new NAngleVector();
                        AngleVector.rY = ryDouble;
                    }
                    break;
                case ImportField.RotationZ:
                    result = TryParseDouble(value, customCultureInfo, out double rzDouble);
                    if (result)
                    {
                        if (AngleVector == null)
                            AngleVector = new NAngleVector();
                        AngleVector.rZ = rzDouble;
                    }
                    break;
            }

            return result;
        }

        protected override bool SetValueOnPreview(ImportField field, ref object previewResult, UnitsProfile fileUnits, UnitsProfile displayUnits)
        {
            bool baseResult = base.SetValueOnPreview(field, ref previewResult, fileUnits, displayUnits);
            if (baseResult)
                return true;

            // Without a vector, rotation fields fall through and return false, so no rX, rY or rZ
            // entry is added to the preview.
            if (AngleVector != null)
            {
                switch (field)
                {
                    case ImportField.RotationX:
                        ((IDictionary<string, object>)previewResult)["rX"] = AngleVector.rX.Convert(fileUnits.AngleUnits, displayUnits.AngleUnits);
                        return true;
                    case ImportField.RotationY:
                        ((IDictionary<string, object>)previewResult)["rY"] = AngleVector.rY.Convert(fileUnits.AngleUnits, displayUnits.AngleUnits);
                        return true;
                    case ImportField.RotationZ:
                        ((IDictionary<string, object>)previewResult)["rZ"] = AngleVector.rZ.Convert(fileUnits.AngleUnits, displayUnits.AngleUnits);
                        return true;
                }
            }

            return false;
        }
    }
}
