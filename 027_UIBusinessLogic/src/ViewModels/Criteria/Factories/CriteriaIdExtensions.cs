/*
 * Gives a criteria id its display name: its own name, else its tag's localization key.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories;

public static class CriteriaIdExtensions
{
    public static string CriteriaName(this CriteriaId crit)
    {
        return crit.Name ?? EnumHelper.GetLocalizationKey(crit.Tag);
    }
}
