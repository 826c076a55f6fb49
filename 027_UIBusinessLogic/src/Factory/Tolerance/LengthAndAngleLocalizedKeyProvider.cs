/*
 * Maps each LengthAndAngleToleranceClass name to its localization key and supplies the fixed list
 * of those names as selectable options, all through one shared instance that the private
 * constructor keeps callers from duplicating.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class LengthAndAngleLocalizedKeyProvider : IProvideLocalizedKey, IProvideAvailableOptions<string>
    {
        public static readonly LengthAndAngleLocalizedKeyProvider Instance = new LengthAndAngleLocalizedKeyProvider();
        /// <summary>
        /// Built once when the type is initialised, in the order GetEnumValues returns, and the
        /// same list object is handed out on every call.
        /// </summary>
        private static readonly List<string> AvailableOptions = EnumExtensionMethods.GetEnumValues<LengthAndAngleToleranceClass>().Select(e => e.ToString()).ToList();

        public string GetLocalizedValue(string selectableValueItem)
        {
            // Text that does not parse as a member of the enum, including null, is returned
            // unchanged and so acts as its own key.
            if (Enum.TryParse(selectableValueItem, out LengthAndAngleToleranceClass resultEnum))
                return resultEnum.GetLocalizationKey();
            return selectableValueItem;
        }

        private LengthAndAngleLocalizedKeyProvider()
        { }

        public IEnumerable<string> GetAvailableOptions() => AvailableOptions;

        public bool OptionsCanChange => false;
    }
}
