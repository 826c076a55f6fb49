/*
 * Holds one row of a length-and-angle general tolerance table: a nominal range plus optional
 * tolerance values for the fine, medium, coarse and very coarse classes. GetTolerance picks the
 * column for a class and wraps it as a symmetric deviation, or as ToleranceUnsetForNominalValue
 * when the column is empty. SetValues and ConvertToDesiredUnits rebuild a flat array of the range
 * bounds followed by the four columns. GetCSV hands out that array, and CreateFromCsv and
 * SetFromCSV read the same six-position order back.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

[Blur("LengthAndAngleToleranceRow")]
public class LengthAndAngleToleranceRow : IToleranceRow<LengthAndAngleToleranceClass>, ICsvConvertible
{
    /// <summary>
    /// Six positions: range low, range high, Fine, Medium, Coarse, VeryCoarse, matching the indices
    /// used by SetFromCSV and CreateFromCsv.
    /// </summary>
    private double?[] _csv;
    private double? _fine;
    private double? _medium;
    private double? _coarse;
    private double? _veryCoarse;

    protected LengthAndAngleToleranceRow(BlurSerializer s)
    {
        NominalRange = (INominalRange) s.ReadObject();
        _fine = s.ReadNullable<double>();
        _medium = s.ReadNullable<double>();
        _coarse = s.ReadNullable<double>();
        _veryCoarse = s.ReadNullable<double>();
    }

    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(NominalRange);
        s.Write(_fine);
        s.Write(_medium);
        s.Write(_coarse);
        s.Write(_veryCoarse);
    }

    public LengthAndAngleToleranceRow(INominalRange nominalRange, double? fine, double? medium, double? coarse,
        double? veryCoarse)
    {
        SetValues(nominalRange, fine, medium, coarse, veryCoarse);
    }

    /// <summary>
    /// The range is duplicated through MakeCopy; the columns are nullable doubles and are copied by
    /// value.
    /// </summary>
    public LengthAndAngleToleranceRow(LengthAndAngleToleranceRow r) : this(r.NominalRange.MakeCopy(), r.Fine, r.Medium, r.Coarse, r.VeryCoarse)
    {
    }

    private void SetValues(INominalRange nominalRange, double? fine, double? medium, double? coarse, double? veryCoarse)
    {
        NominalRange = nominalRange;
        Fine = fine;
        Medium = medium;
        Coarse = coarse;
        VeryCoarse = veryCoarse;
        // Built last, so it reflects the values assigned just above.
        _csv = MakeCsv();
    }

    public INominalRange NominalRange {get;
        private set;
    }

    public double? Fine { get => _fine; private set => _fine = value; }

    public double? Medium { get => _medium; private set => _medium = value; }

    public double? Coarse { get => _coarse; private set => _coarse = value; }

    public double? VeryCoarse { get => _veryCoarse; private set => _veryCoarse = value; }

    /// <summary>
    /// Example: with Medium 0.2, the Medium class yields ToleranceDeviation.CreateSymmetric(0.2);
    /// with VeryCoarse null, the VeryCoarse class yields the shared ToleranceUnsetForNominalValue
    /// instance. An enum value outside the four members throws.
    /// </summary>
    public IHighTolerance GetTolerance(LengthAndAngleToleranceClass toleranceClass) =>
        toleranceClass switch
        {
            LengthAndAngleToleranceClass.Fine => ToleranceRowHelpers.CreateTolerance(Fine),
            LengthAndAngleToleranceClass.Medium => ToleranceRowHelpers.CreateTolerance(Medium),
            LengthAndAngleToleranceClass.Coarse => ToleranceRowHelpers.CreateTolerance(Coarse),
            LengthAndAngleToleranceClass.VeryCoarse => ToleranceRowHelpers.CreateTolerance(VeryCoarse),
            _ => throw new ArgumentOutOfRangeException(nameof(toleranceClass), toleranceClass, null)
        };

    /// <summary>
    /// Converts the range bounds and every non-null tolerance in place. The cached CSV array is
    /// rebuilt afterwards, so GetCSV returns the converted values.
    /// </summary>
    public void ConvertToDesiredUnits(Func<double, double> convert)
    {
        NominalRange.ConvertToDesiredUnits(convert);
        // Example: a convert of x => x * 25.4 turns a Fine of 0.1 into 2.54, while a null column
        // stays null.
        Fine = ToleranceRowHelpers.Convert(convert, Fine);
        Medium = ToleranceRowHelpers.Convert(convert, Medium);
        Coarse = ToleranceRowHelpers.Convert(convert, Coarse);
        VeryCoarse = ToleranceRowHelpers.Convert(convert, VeryCoarse);
        _csv = MakeCsv();
    }

    private double?[] MakeCsv()
    {
#pragma warning disable CA1062
        // The range supplies its values first, two for the NominalRangeBase types, so the
        // tolerance columns start at index 2.
        var deviationRangeCsv = NominalRange.GetCSV();

        var toleranceColumns = new List<double?>
        {
            Fine,
            Medium,
            Coarse,
            VeryCoarse
        };

        var csv = new List<double?>();
        csv.AddRange(deviationRangeCsv);
        csv.AddRange(toleranceColumns);

        return csv.ToArray();
    }

    /// <summary>
    /// A new array on every access, so a caller that changes the returned headers cannot alter
    /// anyone else's. The order matches the tolerance columns in MakeCsv.
    /// </summary>
    private static LengthAndAngleToleranceClass[] CsvHeaders => new[]
    {
        LengthAndAngleToleranceClass.Fine, LengthAndAngleToleranceClass.Medium,
        LengthAndAngleToleranceClass.Coarse, LengthAndAngleToleranceClass.VeryCoarse
    };

    public LengthAndAngleToleranceClass[] GetCsvHeaders() => CsvHeaders;

    public double?[] GetCSV() => _csv;

    public void SetFromCSV(double?[] csv)
    {
        // Any length other than six throws before any field changes.
        if (csv.Length != 6)
            throw new InvalidOperationException();
        // NominalRangeBuilder picks the range type from which of the two bounds are null.
        var nominalRange = NominalRangeBuilder.Create(csv[0], csv[1]);
        SetValues(nominalRange, csv[2], csv[3], csv[4], csv[5]);
    }

    public static LengthAndAngleToleranceRow CreateFromCsv(string row)
    {
        var parts = row.Split(',');
        if (parts.Length != 6)
            throw new InvalidOperationException();

        // Each field is trimmed, so the ", " separator written by GetCsvStrings reads back.
        // Example: "0.5, 3, 0.05, 0.1, 0.2, NULL" gives a range from 0.5 to 3, Fine 0.05, Medium
        // 0.1, Coarse 0.2 and no VeryCoarse.
        var deviations = parts.Select(csv =>
        {
            return ToleranceRowHelpers.GetToleranceFromCsv(csv.Trim());
        }).ToArray();

        return new LengthAndAngleToleranceRow(
            NominalRangeBuilder.Create(deviations[0], deviations[1]),
            deviations[2], deviations[3], deviations[4], deviations[5]);
    }

    private bool Equals(LengthAndAngleToleranceRow other)
    {
        // Ranges compare through their own Equals; nullable columns match when both are null or
        // both hold the same value.
        return Equals(NominalRange, other.NominalRange) && Nullable.Equals(Fine, other.Fine) && Nullable.Equals(Medium, other.Medium) &&
               Nullable.Equals(Coarse, other.Coarse) && Nullable.Equals(VeryCoarse, other.VeryCoarse);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return Equals((LengthAndAngleToleranceRow)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing; the fields
            // are folded in one after another.
            var hashCode = (NominalRange != null ? NominalRange.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ Fine.GetHashCode();
            hashCode = (hashCode * 397) ^ Medium.GetHashCode();
            hashCode = (hashCode * 397) ^ Coarse.GetHashCode();
            hashCode = (hashCode * 397) ^ VeryCoarse.GetHashCode();
            return hashCode;
        }
    }
}
