/*
 * Abstract check that adds measurements and datum uses to the features and frame of GDTBase. Set,
 * Scale and Dump each run the base version first and then handle the two lists. Measurements are
 * deep-copied without the reuse manager, while datum uses receive it, so several uses of one datum
 * can end up sharing one copy and one scaling.
 */
using GARSALIA.Core;

namespace GARSALIA.GDT;


public abstract class GDTCheck : GDTBase
{
    // --- Fields and Properties ---
    public List<GDTMeasurement>? Measurements { get; set; }
    public List<GDTDatumUse>? Datums { get; set; }

    // --- Constructors ---
    public GDTCheck() : base()
    {
    }

    public GDTCheck(GDTCheck source)
    {
        // Set is virtual, so a subclass override runs here before the subclass constructor body.
        Set(source);
    }

    // --- Methods ---
    public override void Set(GDTBase? source, GDTReuseMgr? reuseMgr = null)
    {
        base.Set(source, reuseMgr);

        GDTCheck? rhs = source as GDTCheck;
        // Measurements are copied without the manager, so each check gets its own measurement
        // objects.
        Measurements = rhs?.Measurements?.DeepCopy() as List<GDTMeasurement>;
        Datums = rhs?.Datums?.DeepCopy(reuseMgr);
    }

    public override string ToString()
    {
        return $"{base.ToString()}, # Meas: {Measurements?.Count ?? 0}, # Datums: {Datums?.Count ?? 0}";
    }

    public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        base.Scale(sLength, sAngle, reuseMgr);
        if (Measurements is not null)
        {
            foreach (GDTMeasurement meas in Measurements)
                meas.Scale(sLength, sAngle);
        }
        if (Datums is not null)
        {
            foreach (GDTDatumUse d in Datums)
                d.Scale(sLength, sAngle, reuseMgr);
        }
    }


    public override void Dump(string indent, LogMethod logger)
    {
        base.Dump(indent, logger);

        // The base Dump widened only its own copy of indent, so these lists line up with the base
        // fields.
        indent += "   ";
        if (Measurements?.Any() == true)
        {
            logger($"{indent}Measurements:");
            for (int i = 0; i < Measurements.Count; ++i)
            {
                logger($"{indent}   Measurement {i}:");
                Measurements[i].Dump(indent + "      ", logger);
            }
        }
        if (Datums?.Any() == true)
        {
            logger($"{indent}Datums:");
            for (int i = 0; i < Datums.Count; ++i)
            {
                logger($"{indent}   Datum {i}:");
                Datums[i].Dump(indent + "      ", logger);
            }
        }
    }
}
