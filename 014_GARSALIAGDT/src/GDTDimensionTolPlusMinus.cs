/*
 * Plus/minus tolerance that adds a nominal value to the Plus and Minus of its base. Serialization
 * appends Nominal after the base fields, and the protected constructor reads it back in the same
 * order after base(s) has read the base fields. Copying, scaling, printing and comparing all defer
 * to the base first and then handle Nominal.
 */
using GARSALIA.Core;

namespace GARSALIA.GDT;


[Blur("GDTDimensionTolPlusMinus")]
public class GDTDimensionTolPlusMinus : GDTDimensionTolPlusMinusNoNominal
{
    // --- Fields and Properties ---
    public double Nominal { get; set; }

    // --- Constructors ---
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Must stay after base.Serialize to match the read order in the BlurSerializer
        // constructor.
        s.Write(Nominal);
    }

    protected GDTDimensionTolPlusMinus(BlurSerializer s) : base(s)
    {
        Nominal = s.ReadDouble();
    }
    

    public GDTDimensionTolPlusMinus() : base()
    {
    }

    public GDTDimensionTolPlusMinus(GDTDimensionTolPlusMinus source)
    {
        Set(source);
    }

    // --- Methods ---
    public override void Set(GDTDimensionTol source)
    {
        base.Set(source);

        GDTDimensionTolPlusMinus? rhs = source as GDTDimensionTolPlusMinus;
        // A source that is only the no-nominal type still copies Plus and Minus but sets Nominal
        // to 0.
        Nominal = rhs?.Nominal ?? 0;
    }

    public override string ToString()
    {
        string fmt = GDTBase.DoubleFormatString;
        return $"{base.ToString()}, Nominal: {Nominal.ToString(fmt)}";
    }

    public override void Scale(double s)
    {
        base.Scale(s);
        // Nominal takes the same length factor as Plus and Minus.
        Nominal *= s;
    }

    public override void Dump(string indent, LogMethod logger)
    {
        string fmt = GDTBase.DoubleFormatString;
        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}Nominal: {Nominal.ToString(fmt)}");
    }
    public override bool IsEqualWithinTolerance(GDTDimensionTol tol, double linearTolerance = 1e-14)
    {
        // The base compares Plus and Minus first, so the Nominal test runs only once those already
        // match.
        if (!base.IsEqualWithinTolerance(tol, linearTolerance))
            return false;
        if (ReferenceEquals(this, tol))
            return true;
        GDTDimensionTolPlusMinus? pm = tol as GDTDimensionTolPlusMinus;
        // A plain no-nominal tolerance can pass the base test but fails here because it has no
        // nominal.
        if (pm is null)
            return false;
        return
            Nominal.IsEqualWithinTolerance(pm.Nominal, linearTolerance);
    }
}
