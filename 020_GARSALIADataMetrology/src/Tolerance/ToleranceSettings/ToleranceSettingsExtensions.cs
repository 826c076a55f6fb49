/*
 * Treats tolerance settings as nominally defined only when ToleranceDefinedBy is Norm.
 */
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.ToleranceSettings
{
    public static class ToleranceSettingsExtensions
    {
        public static bool IsNominallyDefined(this IToleranceSettings toleranceSettings)
        {
            return toleranceSettings.ToleranceDefinedBy == ToleranceDefinedBy.Norm;
        }
    }
}
