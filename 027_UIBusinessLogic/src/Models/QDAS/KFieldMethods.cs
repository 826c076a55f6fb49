/*
 * Lists the K-field numbers that Exporter treats as describing a characteristic, so consecutive
 * lines with these keys and the same characteristic number are written without a blank line
 * between them. Each read of the property returns a new list.
 */
using JetBrains.Annotations;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Tolerance;

namespace UI.BusinessLogic.Models.QDAS
{
    public static class KFieldMethods
    {
        public static System.Collections.Generic.List<int> CharacteristicKFields
        {
            get
            {
                return new System.Collections.Generic.List<int>
                {
                    1,
                    2001,
                    2002,
                    2008,
                    2009,
                    2101,
                    2112,
                    2113
                };
            }
        }
    }
}
