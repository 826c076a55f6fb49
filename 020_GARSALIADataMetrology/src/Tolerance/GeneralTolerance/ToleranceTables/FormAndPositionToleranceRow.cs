/*
 * Models one form-and-position tolerance row: a nominal range plus tolerance values for classes H,
 * K and L. It keeps a cached CSV array of the range values followed by H, K and L. Every path that
 * changes the row's state rebuilds that cache through MakeCsv: construction, deserialization, unit
 * conversion and SetFromCSV. Rows can be built directly, copied, read from BlurSerializer or
 * parsed from a five-field comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    [Blur("FormAndPositionToleranceRow", 0)]
    public class FormAndPositionToleranceRow : IToleranceRow<FormAndPositionToleranceClass>, IBlurSerializable, ICsvConvertible
    {
        /// <summary>
        /// Cached output of MakeCsv; it must be rebuilt after any change to NominalRange, H, K or
        /// L, or GetCSV returns stale numbers.
        /// </summary>
        private double?[] _csv;
        private double _h;
        private double _k;
        private double _l;

        public INominalRange NominalRange { get; private set; }
        
        public double H
        {
            get => _h;
            private set => _h = value;
        }
        
        public double K
        {
            get => _k;
            private set => _k = value;
        }
        
        public double L
        {
            get => _l;
            private set => _l = value;
        }

        /// <summary>
        /// Reads the range and the three doubles in the order Serialize writes them; the cache is
        /// not serialized, so it is rebuilt here.
        /// </summary>
        protected FormAndPositionToleranceRow(BlurSerializer s)
        {
            NominalRange = (INominalRange) s.ReadObject();
            _h = s.ReadDouble();
            _k = s.ReadDouble();
            _l = s.ReadDouble();
            _csv = MakeCsv();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write((object) NominalRange);
            s.Write(_h);
            s.Write(_k);
            s.Write(_l);
        }

        public FormAndPositionToleranceRow(INominalRange nominalRange, double h, double k, double l)
        {
            SetValues(nominalRange, h, k, l);
        }
        
        /// <summary>
        /// Takes the source's range through MakeCopy and reuses its three values.
        /// </summary>
        public FormAndPositionToleranceRow(FormAndPositionToleranceRow r) : this(r.NominalRange.MakeCopy(), r.H, r.K, r.L)
        {
        }
        
        private void SetValues(INominalRange nominalRange, double h, double k, double l)
        {
            NominalRange = nominalRange;
            H = h;
            K = k;
            L = l;
            _csv = MakeCsv();
        }
        
        public void ConvertToDesiredUnits(Func<double, double> convert)
        {
            NominalRange.ConvertToDesiredUnits(convert);
            H = ToleranceRowHelpers.Convert(convert, H);
            K = ToleranceRowHelpers.Convert(convert, K);
            L = ToleranceRowHelpers.Convert(convert, L);
            // Rebuilt after conversion so that GetCSV reflects the converted numbers.
            _csv = MakeCsv();
        }

        /// <summary>
        /// Any value outside H, K and L, such as an integer cast to the enum, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IHighTolerance GetTolerance(FormAndPositionToleranceClass toleranceClass)
        {
            return toleranceClass switch
            {
                FormAndPositionToleranceClass.H => CreateTolerance(H),
                FormAndPositionToleranceClass.K => CreateTolerance(K),
                FormAndPositionToleranceClass.L => CreateTolerance(L),
                _ => throw new ArgumentOutOfRangeException(nameof(toleranceClass), toleranceClass, null)
            };
        }
        
        private HighTolerance CreateTolerance(double? nominalValue)
        {
            if (nominalValue == null)
            {
                throw new NoNullAllowedException();
            }

            return new HighTolerance(nominalValue.Value);
        }
        
        private double?[] MakeCsv()
        {
            var csvNominalRange = NominalRange.GetCSV();
            List<double?> tTols = new() {H, K, L};
            
            List<double?> csv = new();
            csv.AddRange(csvNominalRange);
            csv.AddRange(tTols);

            return csv.ToArray();
        }
        private static FormAndPositionToleranceClass[] CsvHeaders => new[]
        {
            FormAndPositionToleranceClass.H, FormAndPositionToleranceClass.K, FormAndPositionToleranceClass.L
        };
        public FormAndPositionToleranceClass[] GetCsvHeaders() 
            => CsvHeaders;
        /// <summary>
        /// Returns the cached array itself, not a fresh copy.
        /// </summary>
        public double?[] GetCSV() => _csv;
        public void SetFromCSV(double?[] csv)
        {
            // The array needs exactly five entries: low bound, high bound, H, K and L. Every
            // entry, including both bounds, must be non-null, or NoNullAllowedException is thrown.
            if (csv.Length != 5) throw new InvalidOperationException();

            var values = NoNullableDoublesAcceptedHere(csv);
            var nominalRange = NominalRangeBuilder.Create(csv[0], csv[1]);
            SetValues(nominalRange, values[2], values[3], values[4]);
        }

        /// <summary>
        /// Splits the string on commas, trims each field and converts it with GetToleranceFromCsv.
        /// For example, "10, 30, 0.05, 0.1, 0.2" passes bounds 10 and 30 to
        /// NominalRangeBuilder.Create, with H 0.05, K 0.1 and L 0.2. A field the helper turns into
        /// null raises NoNullAllowedException, and a field count other than five raises
        /// InvalidOperationException.
        /// </summary>
        public static FormAndPositionToleranceRow CreateFromCsv(string row)
        {
            string[] splitRows = row.Split(',');
            if (splitRows.Length != 5) throw new InvalidOperationException();

            List<double> values = NoNullableDoublesAcceptedHere(splitRows.Select(csv => csv.Trim()).Select(ToleranceRowHelpers.GetToleranceFromCsv).ToArray());
            
            return new FormAndPositionToleranceRow(NominalRangeBuilder.Create(values[0], values[1]), values[2], values[3], values[4]);
        }

        /// <summary>
        /// Rejects the whole array if any element is null and otherwise unboxes all of them; each
        /// index in the result matches the same index in the input.
        /// </summary>
        private static List<double> NoNullableDoublesAcceptedHere(double?[] csv)
        {
            if (csv.Any(c => c == null)) throw new NoNullAllowedException();
            return csv.Cast<double>().ToList();
        }
    }
}
