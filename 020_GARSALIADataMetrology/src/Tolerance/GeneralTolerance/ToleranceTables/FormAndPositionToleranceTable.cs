/*
 * Binds the base tolerance table to the H, K, L class enum and adds a BlurSerializer constructor
 * that defers to the base, so lookup, conversion and equality all come from ToleranceTableBase.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    [Blur("FormAndPositionToleranceTable", 0)]
    public class FormAndPositionToleranceTable : ToleranceTableBase<FormAndPositionToleranceClass>
    {
        public FormAndPositionToleranceTable(List<IToleranceRow<FormAndPositionToleranceClass>> toleranceRows, ToleranceType toleranceType)
            : base(toleranceRows, toleranceType)
        {
        }

        protected FormAndPositionToleranceTable(BlurSerializer s) : base(s)
        {
        }
    }
}
