/*
 * Defines four form-and-position tolerance tables as private static row lists. Each is exposed
 * through a property that builds a new FormAndPositionToleranceTable around a fresh list of those
 * rows. The table constructor stores MakeCopy results rather than the rows themselves, so the
 * static lists act as templates and are never handed out directly.
 */
using System.Collections.Generic;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    public class DIN_ISO_2768_T2
    {
        /// <summary>
        /// Each row gives a nominal range and then the H, K and L values, in that order, matching
        /// the row constructor's parameters.
        /// </summary>
        private static readonly List<FormAndPositionToleranceRow> _straightnessAndFlatness_mm = new()
        {
            new(new UpToValue(10), 0.02, 0.05, 0.1),
            new(new NominalRange(10, 30), 0.05, 0.1, 0.2),
            new(new NominalRange(30, 100), 0.1, 0.2, 0.4),
            new(new NominalRange(100, 300), 0.2, 0.4, 0.8),
            new(new NominalRange(300, 1000), 0.3, 0.6, 1.2),
            new(new NominalRange(1000, 3000), 0.4, 0.8, 1.6)
        };
        
        private static readonly List<FormAndPositionToleranceRow> _perpendicularity_mm = new()
        {
            new(new UpToValue(100), 0.2, 0.4, 0.6),
            new(new NominalRange(100, 300), 0.3, 0.6, 1.0),
            new(new NominalRange(300, 1000), 0.4, 0.8, 1.5),
            new(new NominalRange(1000, 3000), 0.5, 1.0, 2.0),
        };
        
        private static readonly List<FormAndPositionToleranceRow> _symmetry_mm = new()
        {
            new(new UpToValue(100), 0.5, 0.6, 0.6),
            new(new NominalRange(100, 300), 0.5, 0.6, 1.0),
            new(new NominalRange(300, 1000), 0.5, 0.8, 1.5),
            new(new NominalRange(1000, 3000), 0.5, 1.0, 2.0),
        };
        
        /// <summary>
        /// There is only one row, so the fallback in ToleranceTableBase picks that same row whether
        /// a value matches its range or not, and every nominal size gets these three values.
        /// </summary>
        private static readonly List<FormAndPositionToleranceRow> _runout_mm = new()
        {
            new(new AllValues(), 0.1, 0.2, 0.5)
        };
        
        /// <summary>
        /// The List copy constructor widens the element type to IToleranceRow so the list fits the
        /// table constructor, and the table gets its own list rather than the static one.
        /// </summary>
        public static FormAndPositionToleranceTable StraightnessAndFlatness_mm =>
            new(new List<IToleranceRow<FormAndPositionToleranceClass>>(_straightnessAndFlatness_mm), ToleranceType.DIN_ISO_2768_T2_StraightnessAndFlatness);
        
        public static FormAndPositionToleranceTable Perpendicularity_mm =>
            new(new List<IToleranceRow<FormAndPositionToleranceClass>>(_perpendicularity_mm), ToleranceType.DIN_ISO_2768_T2_Perpendicularity);
        
        public static FormAndPositionToleranceTable Symmetry_mm =>
            new(new List<IToleranceRow<FormAndPositionToleranceClass>>(_symmetry_mm), ToleranceType.DIN_ISO_2768_T2_Symmetry);
        
        public static FormAndPositionToleranceTable Runout_mm =>
            new(new List<IToleranceRow<FormAndPositionToleranceClass>>(_runout_mm), ToleranceType.DIN_ISO_2768_T2_Runout);
    }
}
