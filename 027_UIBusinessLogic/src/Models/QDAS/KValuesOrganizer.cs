/*
 * Reorders a K-field list in place for export. Header fields move to the front in the fixed order
 * of KFieldsNeededAtStartOfFile, and the remaining fields keep their relative order, null entries
 * included. Characteristic values, then date-times, then serial numbers are appended at the end,
 * with characteristic values and serial numbers sorted by characteristic number.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public class KValuesOrganizer
    {

        #region Methods
        [NotNull]
        public static List<IKFieldValue> OrganizeKValues([NotNull] List<IKFieldValue> kValues)
        {
            var fieldsThatBelongAtStartOfFile = ExtractOutFieldsThatBelongAtStartOfFile(kValues);
            var extractedOut = ExtractOutFieldsThatBelongAtEndOfFile(kValues);
            var characteristicFields = extractedOut.Item1;
            var datetimeFields = extractedOut.Item2;
            var serialIDTags = extractedOut.Item3;


            // Inserting each field at index 0 reverses the order, so the list is reversed first;
            // for example, [Total, Operator] is inserted as Operator and then Total, leaving Total
            // first.
            fieldsThatBelongAtStartOfFile.Reverse();
            fieldsThatBelongAtStartOfFile.ForEach(startingField => kValues.Insert(0, startingField));

            characteristicFields.ForEach(kValues.Add);
            datetimeFields.ForEach(kValues.Add);
            serialIDTags.ForEach(kValues.Add);

            return kValues;
        }

        /// <summary>
        /// A field's position in this list is its position in the file header.
        /// </summary>
        private static readonly List<KField> KFieldsNeededAtStartOfFile = new List<KField>()
        {
            KField.TotalCharacteristicsInFile,
            KField.Operator,
            KField.PartNumber,
            KField.PartDescription
        };

        /// <summary>
        /// Keeps one value per header field. The scan runs from the end, so an earlier duplicate
        /// overwrites the slot and the first occurrence wins, though every duplicate is removed
        /// from kValues. Header fields that are absent are left out of the result.
        /// </summary>
        private static List<IKFieldValue> ExtractOutFieldsThatBelongAtStartOfFile(List<IKFieldValue> kValues)
        {
            var fieldArrayValues = new IKFieldValue[KFieldsNeededAtStartOfFile.Count];

            // Able to do a reverse for loop because we are removing things from the list
            for (int i = kValues.Count-1; i >= 0; i--)
            {
                var kField = kValues[i];
                if(kField == null) continue;

                var currentKField = kField;
                
                if (KFieldsNeededAtStartOfFile.Contains(currentKField.KField))
                {
                    // Remove that indexValue from the list since it now needs to go at the start of the exported file
                    int indexValue = KFieldsNeededAtStartOfFile.IndexOf(currentKField.KField);
                    fieldArrayValues[indexValue] = currentKField;
                    kValues.RemoveAt(i);
                }
            }

            // return the buffer values of that array
            return fieldArrayValues.Where(k => k != null).ToList();
        }

        private static (List<CharacteristicKFieldValue> characteristicKFields, List<DateTimeKField> datetimeKFields, List<SerialNumberKField> serialIDs) // return
                        ExtractOutFieldsThatBelongAtEndOfFile(List<IKFieldValue> kValues)
        {
            var characteristicKFields = new List<CharacteristicKFieldValue>();
            var serialIDTags = new List<SerialNumberKField>();
            var datetimeKFields = new List<DateTimeKField>();

            // Walking backward keeps indices valid during removal, but it fills the lists in
            // reverse. The date-time list is not sorted afterwards, so it stays in reverse order.
            for (int i = kValues.Count-1; i >= 0; i--)
            {
                var kField = kValues[i];

                switch (kField)
                {
                    case SerialNumberKField snTag:
                        serialIDTags.Add(snTag);
                        kValues.RemoveAt(i);
                        break;
                    case DateTimeKField dtField:
                        datetimeKFields.Add(dtField);
                        kValues.RemoveAt(i);
                        break;
                    case CharacteristicKFieldValue cField:
                        characteristicKFields.Add(cField);
                        kValues.RemoveAt(i);
                        break;
                }
            }
            // List.Sort is not stable, so fields with equal characteristic numbers, such as serial
            // numbers, which are all 0, may come out in any order.
            characteristicKFields.Sort(CharacteristicKField.CharacteristicNumComparer);
            serialIDTags.Sort(CharacteristicKField.CharacteristicNumComparer);

            return (characteristicKFields, datetimeKFields, serialIDTags);
        }

        #endregion Methods
    }
}
