/*
 * Parses slot rows. SetData and the preview first defer to PhysToyImportResultsBase, and only then
 * handle length, width and slot type. Length and width are stored in file units and are converted
 * to display units only in the preview.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology.Import
{
    public class SlotImportResult : PhysToyImportResultsBase
    {
        
        public override bool SetData(string value, CultureInfo customCultureInfo, ImportField field)
        {
            var success = base.SetData(value, customCultureInfo, field);
            // A field the base accepts is never reinterpreted here.
            if (success) return true;

            switch (field)
            {
                case ImportField.Length:
                    success = TryParseDouble(value, customCultureInfo, out var len);
                    if (success) Length = len;
                    break;
                case ImportField.Width:
                    success = TryParseDouble(value, customCultureInfo, out var wid);
                    if (success) Width = wid;
                    break;
                case ImportField.SlotType:
                    StringHelper.GetFromCSV(ref value);

                    // Enum.TryParse is case-sensitive here and also accepts numeric text: "Round"
                    // parses but "round" does not, and "7" yields the value 7 even without a
                    // matching member.
                    if (Enum.TryParse(value, out Slot.TypeOfSlot slotResult))
                    {
                        SlotType = slotResult;
                    }

                    // An unparseable slot type still counts as success and keeps the previous
                    // SlotType, which starts as the enum default.
                    success = true;
                    break;
            }
            return success;
        }

        protected override bool SetValueOnPreview(ImportField field, ref object previewResult, UnitsProfile fileUnits,
            UnitsProfile displayUnits)
        {
            if (base.SetValueOnPreview(field, ref previewResult, fileUnits, displayUnits)) return true;
            
            switch (field)
            {
                case ImportField.Length:
                    ((IDictionary<string, object>)previewResult)[Strings.Length] = Length.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
                case ImportField.Width:
                    ((IDictionary<string, object>) previewResult)[Strings.Width] =
                        Width.Convert(fileUnits.LengthUnits, displayUnits.LengthUnits);
                    return true;
                case ImportField.SlotType:
                    // GetName gives null for a value with no member, so such a type shows as null;
                    // Round and Square are replaced with localized text, and any other member
                    // shows its raw name.
                    var st = Enum.GetName(typeof(Slot.TypeOfSlot), SlotType);
                    if (!string.IsNullOrWhiteSpace(st))
                    {
                        if (st == nameof(Slot.TypeOfSlot.Round)) st = Strings.SlotType_Round;
                        if (st == nameof(Slot.TypeOfSlot.Square)) st = Strings.SlotType_Square;
                    }
                    ((IDictionary<string, object>)previewResult)[Strings.Slot_Type] = st;
                    return true;
            }

            return false;
        }

        public double Length { get; private set; }

        public double Width { get; private set; }

        public Slot.TypeOfSlot SlotType { get; private set; }

 

    }

}
