/*
 * Represents one user-defined tolerance row: a nominal range plus an array of labelled cells,
 * looked up by a class label string. It serializes the range and then the cells, and converts
 * units in place. It flattens to a CSV array of the range values followed by each cell value, and
 * SetFromCSV reads that same layout back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    public class CustomToleranceRow : IToleranceRow<string>, IBlurSerializable, ICsvConvertible
    {
        protected CustomToleranceRow(BlurSerializer s)
        {
            NominalRange = (INominalRange) s.ReadObject();
            Values = s.ReadObjectArray<CustomToleranceCell>();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write((object) NominalRange);
            s.Write((object) Values);
        }

        public CustomToleranceRow(INominalRange nominalRange, CustomToleranceCell[] values)
        {
            NominalRange = nominalRange;
            Values = values;
        }

        public void ConvertToDesiredUnits(Func<double, double> convert)
        {
            NominalRange.ConvertToDesiredUnits(convert);

            for (int i = 0; i < Values.Length; i++)
            {
                Values[i].Value = ToleranceRowHelpers.Convert(convert, Values[i].Value);
            }
        }

        public INominalRange NominalRange { get; private set; }
        private CustomToleranceCell[] Values { get; }

        public double?[] GetCSV()
        {
            var csvNominalRange = NominalRange.GetCSV();
            List<double?> csv = new();
            csv.AddRange(csvNominalRange);
            csv.AddRange(Values.Select(v => v.Value));
            return csv.ToArray();
        }

        public void SetFromCSV(double?[] csv)
        {
            var nominalRange = NominalRangeBuilder.Create(csv[0], csv[1]);
            NominalRange = nominalRange;
            // The entries after the first two must match the existing cells one to one; a row with
            // 3 cells needs a csv array of 5 entries.
            if (Values.Length != csv.Length - 2) throw new InvalidOperationException();
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i].Value = csv[i + 2];
            }
        }

        /// <summary>
        /// Labels are compared exactly and the first matching cell wins. An unknown label passes
        /// null to the helper, just as a cell holding a null value does.
        /// </summary>
        public IHighTolerance GetTolerance(string toleranceClass)
            => ToleranceRowHelpers.CreateTolerance(Values.FirstOrDefault(v => v.ToleranceClass == toleranceClass)?.Value);
        
        public string[] GetCsvHeaders()
            => Values.Select(v => v.ToleranceClass).ToArray();
    }
}
