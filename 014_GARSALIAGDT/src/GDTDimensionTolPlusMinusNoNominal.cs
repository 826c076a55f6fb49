/*
 * Tolerance given as separate Plus and Minus values. Serialize writes Plus and then Minus, and the
 * protected BlurSerializer constructor reads them back in that order after base(s). Set, Scale,
 * Dump and the tolerance comparison each work on the pair, and the derived class with a nominal
 * value extends each of them. Scale multiplies both values by one factor, so converting 0.1/0.05
 * inches with a factor of 25.4 gives 2.54/1.27.
 */
using GARSALIA.Core;

namespace GARSALIA.GDT;

[Blur("GDTDimensionTolPlusMinusNoNominal")]
public class GDTDimensionTolPlusMinusNoNominal : GDTDimensionTol
{
    // --- Fields and Properties ---
    
    public double Plus { get; set; }
    public double Minus { get; set; }

    // --- Constructors ---
    public override void Serialize(BlurSerializer s)
    {
        // Read back in this order by the protected constructor; changing the order breaks round
        // trips.
        s.Write(Plus);
        s.Write(Minus);
    }

    protected GDTDimensionTolPlusMinusNoNominal(BlurSerializer s) : base(s)
    {
        Plus  = s.ReadDouble();
        Minus = s.ReadDouble();
    }

    public GDTDimensionTolPlusMinusNoNominal() : base()
    {
    }

    public GDTDimensionTolPlusMinusNoNominal(GDTDimensionTolPlusMinusNoNominal source)
    {
        Set(source);
    }

    // --- Methods ---
    public override void Set(GDTDimensionTol source)
    {
        base.Set(source);

        GDTDimensionTolPlusMinusNoNominal? rhs = source as GDTDimensionTolPlusMinusNoNominal;
        // A source that is not of this type, or a derived one, gives 0 for both values.
        Plus = rhs?.Plus ?? 0;
        Minus = rhs?.Minus ?? 0;
    }

    public override string ToString()
    {
        string fmt = GDTBase.DoubleFormatString;
        return $"{base.ToString()}, Plus: {Plus.ToString(fmt)}, Minus: {Minus.ToString(fmt)}";
    }

    public override void Scale(double s)
    {
        base.Scale(s);
        Plus *= s;
        Minus *= s;
    }

    public override void Dump(string indent, LogMethod logger)
    {
        string fmt = GDTBase.DoubleFormatString;
        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}Plus: {Plus.ToString(fmt)}");
        logger($"{indent}Minus: {Minus.ToString(fmt)}");
    }
    public override bool IsEqualWithinTolerance(GDTDimensionTol tol, double linearTolerance = 1e-14)
    {
        // The same instance always matches, whatever the tolerance.
        if (ReferenceEquals(this, tol))
            return true;
        // The cast also accepts the derived type with a nominal, so only Plus and Minus are
        // compared here.
        GDTDimensionTolPlusMinusNoNominal? pm = tol as GDTDimensionTolPlusMinusNoNominal;
        if (pm is null)
            return false;
        // Both values must agree within linearTolerance, which defaults to 1e-14.
        return
            Plus.IsEqualWithinTolerance(pm.Plus, linearTolerance) &&
            Minus.IsEqualWithinTolerance(pm.Minus, linearTolerance);
    }
}
