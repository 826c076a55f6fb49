/*
 * One reference to a datum inside a check, with its order, material modifier and translation flag.
 * Set reuses the manager's copy of the datum when the datum is registered. Otherwise it makes a
 * new copy through CreateInstance and GDTDatum.Set, which registers that copy for later uses.
 * Scale passes the factors on only to a datum that the manager has not yet marked, and Convert
 * copies this use and then scales the copy.
 */
using GARSALIA.Core;

namespace GARSALIA.GDT;



public class GDTDatumUse
{
    // --- Fields and Properties ---
    public GDTDatumOrder DatumOrder { get; set; }
    public GDTMatMod Mod { get; set; }
    public bool TranslationMod { get; set; }
    public GDTDatum? Datum { get; set; }

    #region Public Constructors

    public GDTDatumUse()
    {
    }

    public GDTDatumUse(GDTDatumUse source)
    {
        Set( source);
    }

    #endregion
    // --- Methods ---

    #region Public Methods

    public void Set(GDTDatumUse? source, GDTReuseMgr? reuseMgr = null)
    {
        // A null source resets the fields to Invalid, None and false.
        DatumOrder = source?.DatumOrder ?? GDTDatumOrder.Invalid;
        Mod = source?.Mod ?? GDTMatMod.None;
        TranslationMod = source?.TranslationMod ?? false;
        if (source?.Datum is not null)
        {
            // Returns the copy already registered for this datum, if any, so that several uses
            // keep pointing at one shared object.
            Datum = reuseMgr?.GetDatumCopy(source.Datum);
            if (Datum is null)
            {
                Datum = source.Datum.CreateInstance();
                // Set registers the new copy with the manager, so the next use of the same source
                // datum finds it.
                Datum.Set(source.Datum, reuseMgr);
            }
            
        }
            
    }

    public override string ToString()
    {
        return $"{GetType().Name}, DatumOrder: {DatumOrder}, Mod: {Mod}, TranslationMod: {TranslationMod}, {Datum?.ToString()}";
    }

    public GDTDatumUse Convert(UnitsProfile from, UnitsProfile to, GDTReuseMgr? reuseMgr = null)
    {

        GDTDatumUse rv = this.CreateInstance();
        rv.Set(this, reuseMgr);
        // Identical profile objects give an unscaled copy; otherwise the copy is scaled by the
        // length and angle factors.
        if (ReferenceEquals(from, to))
            return rv;
        double lengthFactor = UnitOfLength.GetConversionFactor(from.LengthUnits, to.LengthUnits);
        double angleFactor = UnitOfAngle.GetConversionFactor( from.AngleUnits, to.AngleUnits);
        rv.Scale(lengthFactor, angleFactor, reuseMgr);
        return rv;
    }

    public void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        // A null manager makes the test null != true, so the datum is always scaled in that case.
        if (Datum is not null && reuseMgr?.IsDatumScaled(Datum) != true)
            Datum.Scale(sLength, sAngle, reuseMgr);
    }

    public void Dump(string indent, LogMethod logger)
    {
        logger($"{indent}{GetType().Name}");
        indent += "   ";
        logger($"{indent}DatumOrder: {DatumOrder.ToString()}");
        logger($"{indent}Mod: {Mod.ToString()}");
        logger($"{indent}TranslationMod: {TranslationMod}");
        Datum?.Dump(indent, logger);
    }
    #endregion
}
