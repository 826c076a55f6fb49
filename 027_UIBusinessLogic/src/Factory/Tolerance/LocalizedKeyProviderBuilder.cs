/*
 * Chooses the localized-key provider that matches the concrete type of a tolerance table,
 * returning a shared instance rather than building a new one.
 */
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using System;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public static class LocalizedKeyProviderBuilder
    {
        public static IProvideLocalizedKey Create(IToleranceTable toleranceTable)
        {
            if (toleranceTable is LengthAndAngleToleranceTable)
                return LengthAndAngleLocalizedKeyProvider.Instance;
            if (toleranceTable is FormAndPositionToleranceTable)
                return FormAndPositionLocalizedKeyProvider.Instance;
            // Any other table type, and a null table, ends here.
            throw new NotImplementedException();
        }
    }
}
