/*
 * Holds one parent characteristic and its children, and flattens their K-field values into one
 * list: the parent's values first, then each child's values in list order. ToString joins those
 * values one per line with "\n".
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Models.QDAS.Characteristics;

namespace UI.BusinessLogic.Models.QDAS
{
    public class CharacteristicsGroup
    {
        #region Constructors
        public CharacteristicsGroup(CharacteristicKFieldInformation parentCharacteristic,
                                    List<CharacteristicKFieldInformation> childCharacteristics)
        {
            ParentCharacteristic = parentCharacteristic;
            ChildCharacteristics = childCharacteristics;
            // The total adds one for the parent and is computed once. The child list is stored by
            // reference, so items added to it later do not change this count.
            TotalCharacteristics = ChildCharacteristics.Count + 1;
        }


        #endregion Constructors

        #region Properties
        public CharacteristicKFieldInformation ParentCharacteristic { get; }
        public List<CharacteristicKFieldInformation> ChildCharacteristics { get; }
        public int TotalCharacteristics { get; }

        /// <summary>
        /// Each read builds a new list, so a caller can reorder or trim it without changing the
        /// group's own lists.
        /// </summary>
        public List<IKFieldValue> GetKValues
        {
            get
            {
                var characteristicKFields = new List<IKFieldValue>();
                characteristicKFields.AddRange(ParentCharacteristic.CharacteristicKValues);
                
                characteristicKFields.AddRange(ChildCharacteristics.SelectMany(c => c.CharacteristicKValues));

                return characteristicKFields;
            }
        }




        #endregion Properties

        public override string ToString()
        {
            return string.Join("\n", GetKValues);
        }
    }
}
