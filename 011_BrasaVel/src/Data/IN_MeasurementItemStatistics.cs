/*
 * Holds a read-only snapshot of one error vector from a measurement cycle, exposed to scripts as
 * outputs.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Data
{
    [ExposeToScripting("Measurement Result Statistics")]
    public class IN_MeasurementItemStatistics : IN_Data
    {

        public IN_MeasurementItemStatistics() : base()
        {
        }

        /// <summary>
        /// Each value is converted from building length to display length once, at construction.
        /// For example, a delta of (3, 4, 0) gives a magnitude of 5 before conversion. The
        /// parameterless constructor leaves the name null and every value zero.
        /// </summary>
        public IN_MeasurementItemStatistics(ErrorItemVec errItem) : base()
        {
            ItemName = errItem.Name;
            Magnitude = ConvertFromBuildingToDisplayLength(errItem.Delta.Length());
            DeltaX = ConvertFromBuildingToDisplayLength(errItem.Delta.x);
            DeltaY = ConvertFromBuildingToDisplayLength(errItem.Delta.y);
            DeltaZ = ConvertFromBuildingToDisplayLength(errItem.Delta.z);
        }

        [Output("Item name")]
        public string ItemName { get; }
        [Output("Error magnitude")]
        public double Magnitude { get; }
        [Output("Error Delta X")]
        public double DeltaX { get; }
        [Output("Error Delta Y")]
        public double DeltaY { get; }
        [Output("Error Delta Z")]
        public double DeltaZ { get; }

        public override string ToString() => $"Name:{ItemName} Mag:{Magnitude} Components: dX:{DeltaX} dY: {DeltaY} dZ: {DeltaZ}";
    }
}
