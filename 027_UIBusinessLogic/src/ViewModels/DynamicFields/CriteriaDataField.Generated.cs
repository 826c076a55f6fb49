using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Extensions;
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{ 
    /// <summary>
    /// Data fields for a CriteriaViewModel
    /// </summary>
    public enum CriteriaDataField
    {
        /// <summary>The Name field.</summary>
        Name,

        /// <summary>The CharacteristicsID field.</summary>
        CharacteristicsID,

        /// <summary>The Nominal field.</summary>
        Nominal,

        /// <summary>The Actual field.</summary>
        Actual,

        /// <summary>The Deviation field.</summary>
        Deviation,

        /// <summary>The AmountOut field.</summary>
        AmountOut,

        /// <summary>The Tolerance field.</summary>
        Tolerance
    }
}
