/*
 * Holds all K-fields of one characteristic, each keyed by the same characteristic number, and
 * assembles them into a list and a text block for export. Optional fields stay null and are
 * dropped when the list is built, together with any field that reports itself invalid.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Models.QDAS.Characteristics.QDASTolerances;

namespace UI.BusinessLogic.Models.QDAS.Characteristics
{
    public class CharacteristicKFieldInformation
    {
        public int CharacteristicNo { get; }
        public CharacteristicNumberKFieldValue CharacteristicName { get; }
        public CharacteristicDescriptionKFieldValue CharacteristicDescription { get; }
        public CharacteristicMeasuredQuantity CharacteristicType { get; }
        public CharacteristicKFieldValue CharacteristicValue { get; }
        public CharacteristicGroupTypeKFieldValue GroupTypePositionalTolerance { get; }
        public CharacteristicNominalKFieldValue CharacteristicNominal { get; }
        public List<IKFieldValue> ToleranceKFields { get; }

        public CharacteristicKFieldInformation(
            int characteristicNo,
            string name,
            string characteristicDescription,
            MeasuredQuantityType measuredQuantityType,
            string actual, 
            GroupTypePositionalTolerance groupTypePositionalTolerance = QDAS.GroupTypePositionalTolerance.None,
            string nominal = null,
            IBuildToleranceKFields toleranceKFieldBuilder = null)
        {
            CharacteristicNo = characteristicNo;
            CharacteristicName = new CharacteristicNumberKFieldValue(CharacteristicNo, name);
            CharacteristicDescription = new CharacteristicDescriptionKFieldValue(CharacteristicNo, characteristicDescription);
            CharacteristicType = new CharacteristicMeasuredQuantity(CharacteristicNo, measuredQuantityType);
            // A null actual becomes an empty string, as happens for group characteristics built
            // without a value.
            CharacteristicValue = new CharacteristicKFieldValue(CharacteristicNo, actual ?? "");
            
            //if false, the grouptypeposition will not be added to the QDASSettingString;
            if (groupTypePositionalTolerance != QDAS.GroupTypePositionalTolerance.None)
                GroupTypePositionalTolerance = new CharacteristicGroupTypeKFieldValue(CharacteristicNo, groupTypePositionalTolerance);
            // Tolerance K-fields are produced once, here, from the builder and with this
            // characteristic's number; without a builder the list stays null.
            ToleranceKFields = toleranceKFieldBuilder != null ? toleranceKFieldBuilder.CreateToleranceKFields(characteristicNo) : null;
            CharacteristicNominal = new CharacteristicNominalKFieldValue(CharacteristicNo, nominal);
        }

        /// <summary>
        /// The order is name, description, type, group type, value, nominal, then tolerances.
        /// Tolerances are added only when the nominal is valid, so a characteristic without a
        /// usable nominal is exported with none of its tolerance or limit fields.
        /// </summary>
        public List<IKFieldValue> CharacteristicKValues
        {
            get
            {
                var allCharKFields = 
                    new List<IKFieldValue>
                        { CharacteristicName, CharacteristicDescription, CharacteristicType, GroupTypePositionalTolerance, CharacteristicValue, CharacteristicNominal };
                if (CharacteristicNominal.IsValid && ToleranceKFields != null)
                {
                    allCharKFields.AddRange(ToleranceKFields);    
                }
                
                // This removes the group-type field when it was never set, along with any field
                // whose IsValid is false.
                return allCharKFields.Where(c => c != null && c.IsValid).ToList();
            }
        }

        public override string ToString()
        {
            // One K-field string per line, in the order of CharacteristicKValues.
            return string.Join(System.Environment.NewLine, CharacteristicKValues.Where(v=>v != null).Select(c => c.KString));
        }
    }
}
