/*
 * Specialises the base table for length and angle tolerance classes. A table can be built from
 * rows, from another table's rows under a new ToleranceType, or by parsing CSV strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    [Blur("LengthAndAngleToleranceTable", 0)]
    public class LengthAndAngleToleranceTable : ToleranceTableBase<LengthAndAngleToleranceClass>
    {
        protected LengthAndAngleToleranceTable(BlurSerializer s) : base(s)
        {
            
        }

        public LengthAndAngleToleranceTable(List<IToleranceRow<LengthAndAngleToleranceClass>> toleranceRows, ToleranceType toleranceType)
            : base(toleranceRows, toleranceType)
        {
        }

        public LengthAndAngleToleranceTable(LengthAndAngleToleranceTable table, ToleranceType toleranceType)
            : base(table.ToleranceRows, toleranceType)
        {
        }

        /// <summary>
        /// Each string becomes a row through LengthAndAngleToleranceRow.CreateFromCsv. Any
        /// exception raised while parsing or constructing is swallowed and null is returned, so
        /// callers must check for null.
        /// </summary>
        public static LengthAndAngleToleranceTable CreateToleranceTableFromCsv(string[] stringRows, ToleranceType toleranceType)
        {
            try
            {
                return new LengthAndAngleToleranceTable(new List<IToleranceRow<LengthAndAngleToleranceClass>>(stringRows.Select(LengthAndAngleToleranceRow.CreateFromCsv)), toleranceType);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
