/*
 * Holds three general-tolerance tables as CSV text and exposes each one as a
 * LengthAndAngleToleranceTable tagged with its own ToleranceType. Every property getter parses the
 * text again and returns a new table, so each caller gets its own instance.
 */
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    public static class DIN_ISO_2768_T1
    {
        /// <summary>
        /// CreateToleranceTableFromCsv returns null if any row fails to parse, so a malformed
        /// string here yields a null table rather than an exception.
        /// </summary>
        public static LengthAndAngleToleranceTable LinearDimensionsTable_mm => LengthAndAngleToleranceTable.CreateToleranceTableFromCsv(LinearDimensions_mm, ToleranceType.DIN_ISO_2768_T1);

        public static LengthAndAngleToleranceTable ExternalRadiusAndChamferHeightsTable_mm =>
                LengthAndAngleToleranceTable.CreateToleranceTableFromCsv(ExternalRadiusAndChamferHeights_mm,
                    ToleranceType.DIN_ISO_2768_T1_ExternalRadiusAndChamferHeights);
        public static LengthAndAngleToleranceTable AngularDimensionsTable_degrees => LengthAndAngleToleranceTable.CreateToleranceTableFromCsv(AngularDimensions_decimalDegrees, ToleranceType.DIN_ISO_2768_T1_Angles);

        /// <summary>
        /// Each line reads low bound, high bound, then one value per tolerance class in column
        /// order; NULL fills the bounds and cells that have no number.
        /// </summary>
        public static readonly string[] LinearDimensions_mm =
        {
            "0.5, 3, 0.05, 0.1, 0.2, NULL",
            "3, 6, 0.05, 0.1, 0.3, 0.5",
            "6, 30, 0.1, 0.2, 0.5, 1.0",
            "30, 120, 0.15, 0.3, 0.8, 1.5",
            "120, 400, 0.2, 0.5, 1.2, 2.5",
            "400, 1000, 0.3, 0.8, 2.0, 4.0",
            "1000, 2000, 0.5, 1.2, 3.0, 6.0",
            "2000, 4000, NULL, 2.0, 4.0, 8.0"
        };

        public static readonly string[] ExternalRadiusAndChamferHeights_mm =
        {
            "0.5, 3, 0.2, 0.2, 0.4, 0.4",
            "3, 6, 0.5, 0.5, 1.0, 1.0",
            "6, NULL, 1.0, 1.0, 2.0, 2.0"
        };

        public static readonly string[] AngularDimensions_decimalDegrees =
        {
            "NULL, 10, 1, 1, 1.5, 3",
            "10, 50, 0.5, 0.5, 1, 2",
            "50, 120, 0.333333333333333, 0.333333333333333, 0.5, 1",
            "120, 400, 0.166666666666667, 0.166666666666667, 0.25, 0.5",
            "400, NULL, 0.0833333333333333, 0.0833333333333333, 0.166666666666667, 0.333333333333333"
        };
    }
}
