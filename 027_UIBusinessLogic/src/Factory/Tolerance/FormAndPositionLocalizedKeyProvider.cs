/*
 * A singleton that offers the name of every FormAndPositionToleranceClass member as a selectable
 * option and maps a chosen name to its localization key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using UI.Interfaces.Data;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class FormAndPositionLocalizedKeyProvider : IProvideLocalizedKey, IProvideAvailableOptions<string>
    {
        public static readonly FormAndPositionLocalizedKeyProvider Instance = new();

        /// <summary>
        /// The list is built once from the enum's values as strings, and OptionsCanChange
        /// accordingly reports false.
        /// </summary>
        private static readonly List<string> AvailableOptions = EnumExtensionMethods
            .GetEnumValues<FormAndPositionToleranceClass>().Select(e => e.ToString()).ToList();

        private FormAndPositionLocalizedKeyProvider()
        {
        }

        public string GetLocalizedValue(string selectableValueItem)
        {
            // Names that do not parse as the enum are returned unchanged.
            if (Enum.TryParse(selectableValueItem, out FormAndPositionToleranceClass selectedValue))
            {
                return EnumHelper.GetLocalizationKey(selectedValue);
            }

            return selectableValueItem;
        }

        public IEnumerable<string> GetAvailableOptions() => AvailableOptions;

        public bool OptionsCanChange => false;
    }
}
