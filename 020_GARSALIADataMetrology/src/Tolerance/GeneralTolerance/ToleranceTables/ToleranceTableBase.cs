/*
 * Base for tolerance tables keyed by an enum of tolerance classes: it holds an ordered row list
 * and a ToleranceType, serializes both and answers lookups by nominal value and class name.
 * GetTolerance parses the class name, takes the first row whose range contains the value, and
 * falls back to the first or last row when none does. The constructor stores copies made through
 * MakeCopy, and Convert rewrites every row in place. GetCSVRows emits a header line taken from the
 * first row, followed by one line per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables
{
    [Blur("ToleranceTableBase", 0)]
    public abstract class ToleranceTableBase<TToleranceClass> : IToleranceTable<TToleranceClass>, IBlurSerializable
        where TToleranceClass : unmanaged, System.Enum
    {
        /// <summary>
        /// Reads the rows and then the type, the same order Serialize writes them.
        /// </summary>
        protected ToleranceTableBase(BlurSerializer s)
        {
            ToleranceRows = s.ReadObjectList<IToleranceRow<TToleranceClass>>();
            ToleranceType = s.Read<ToleranceType>();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.WriteObjects<IToleranceRow<TToleranceClass>>(ToleranceRows);
            s.Write<ToleranceType>(ToleranceType);
        }
        
        protected ToleranceTableBase(List<IToleranceRow<TToleranceClass>> toleranceRows, ToleranceType toleranceType)
        {
            ToleranceRows = toleranceRows.Select(t => t.MakeCopy()).ToList();
            ToleranceType = toleranceType;
        }

        public List<IToleranceRow<TToleranceClass>> ToleranceRows { get; }
        public ToleranceType ToleranceType { get; }
        public IHighTolerance GetTolerance(double nominalValue, string toleranceClass)
        {
            TToleranceClass toleranceClassEnum;
            // The TryParse result is not checked. When the name does not parse, toleranceClassEnum
            // keeps the enum's default value, and that class is the one looked up.
            System.Enum.TryParse(toleranceClass, out toleranceClassEnum);

            if (WithinPermissibleRange(nominalValue, out IToleranceRow<TToleranceClass> tolRow))
            {
                return tolRow.GetTolerance(toleranceClassEnum);
            }
            
            return ReturnAdjacentTableValue(nominalValue, toleranceClassEnum);
        }

        private bool WithinPermissibleRange(double nominalValue, out IToleranceRow<TToleranceClass> tolRow)
        {
            tolRow = null;
            // Rows are tested in list order and the first match wins, so overlapping ranges
            // resolve to the earlier row.
            tolRow = ToleranceRows.FirstOrDefault(tRow => ToleranceRowHelpers.IsNominalInNominalRange(tRow, nominalValue));
            return tolRow != null;
        }
        
        private IHighTolerance ReturnAdjacentTableValue(double nominalValue, TToleranceClass toleranceClassEnum)
        {
            // A value that matches no range is given the first row's tolerance when it lies below
            // that row's low bound (the first of its CSV values), and the last row's tolerance
            // otherwise.
            var firstRow = ToleranceRows[0];
            // With an empty row list, ToleranceRows[0] throws. For example, in a table whose first
            // row starts at 0.5, a value of 0.2 gets the first row's tolerance, while an unmatched
            // value of 5000 gets the last row's.
            return nominalValue < firstRow.NominalRange.GetCSV()[0]
                ? firstRow.GetTolerance(toleranceClassEnum) : ToleranceRows.Last().GetTolerance(toleranceClassEnum);
        }

        public void Convert(Func<double, double> convert)
        {
            foreach (var row in ToleranceRows)
            {
                row.ConvertToDesiredUnits(convert);
            }
        }

        public IList<string> ToleranceClasses => TheToleranceClasses;

        /// <summary>
        /// Built once per closed generic type, holding every value of the enum as a string in the
        /// order GetEnumValues yields them.
        /// </summary>
        private static readonly List<string> TheToleranceClasses =
            GARSALIA.Core.EnumExtensionMethods.GetEnumValues<TToleranceClass>().Select(e => e.ToString()).ToList();

        /// <summary>
        /// Compares the type, the row count, and each row's range and header sequence. The
        /// tolerance values are not compared, so two tables that differ only in their values count
        /// as equal.
        /// </summary>
        private bool Equals(ToleranceTableBase<TToleranceClass> other)
        {
            if (ToleranceType != other.ToleranceType) return false;
            if (!ToleranceRowsAreEqual(other)) return false;
            
            return true;
        }

        private bool ToleranceRowsAreEqual(ToleranceTableBase<TToleranceClass> other)
        {
            var count = ToleranceRows.Count;
            if (count != other.ToleranceRows.Count) return false;

            for (var r = 0; r < count; r++)
            {
                var row = ToleranceRows[r];
                var otherRow = other.ToleranceRows[r];
                
                if (!row.NominalRange.Equals(otherRow.NominalRange)) return false;
                if (!row.GetCsvHeaders().SequenceEqual(otherRow.GetCsvHeaders())) return false;
            }
            
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ToleranceTableBase<TToleranceClass>) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines a hash of the list reference, not of its contents, with the tolerance
                // type.
                return ((ToleranceRows != null ? ToleranceRows.GetHashCode() : 0) * 397) ^ (int) ToleranceType;
            }
        }

        //Generating a list of strings that can be written to CSV using File.WriteAllLines.
        public List<string> GetCSVRows()
        {
            // The header line comes from the first row alone, so an empty table throws here.
            var csvRows = new List<string>();
            
            //Writing Column Headers
            csvRows.Add(string.Join(",", ToleranceRows[0].GetCsvHeaders()));
            
            //Writing Rows
            foreach (var row in ToleranceRows)
            {
                csvRows.Add(ToleranceRowHelpers.GetCsvStrings(row));
            }

            return csvRows;
        }
    }
}
