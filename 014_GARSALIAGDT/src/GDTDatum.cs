/*
 * Datum feature that takes part in reuse tracking: copying one registers the copy with the
 * manager, and scaling one marks it as scaled, so uses that point to the same datum share one copy
 * and one scaling.
 */
using GARSALIA.Core;
using System.Text.RegularExpressions;

namespace GARSALIA.GDT;


public class GDTDatum : GDTBase
{
    // --- Constructors ---
    public GDTDatum() : base()
    {
    }

    public GDTDatum( GDTDatum source)
    {
        Set(source);
    }

    public override void Set(GDTBase? source, GDTReuseMgr? reuseMgr = null)
    {
        base.Set(source, reuseMgr);

        GDTDatum? rhs = source as GDTDatum;
        // Only a GDTDatum source is registered; a null or other source still goes through the base
        // copy.
        if (rhs is not null)
            reuseMgr?.RegisterDatumCopy(rhs, this);
    }

    #region Public Methods

    /// <summary>
    /// Reads the label in trailing parentheses: "Plane (A)" gives "A" and "Axis (B2)" gives "B2",
    /// while "(A0)", "(a)" or a name with no parentheses gives "".
    /// </summary>
    public static string GetDatumLabelFromName(string name)
    {
        Match m = _reDatumLabel.Match(name);
        if (m?.Success == true && m.Groups.Count == 2)
        {
            string rv = m.Groups[1].Value;
            if ((rv?.Length ?? 0) > 0)
            {
                return rv!;
            }
        }
        return "";
    }

    public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        base.Scale(sLength, sAngle, reuseMgr);

        reuseMgr?.MarkDatumAsScaled(this);
    }

    #endregion


    #region Private Fields

    /// <summary>
    /// One capital letter, optionally followed by a capital or a digit from 1 to 9, inside
    /// parentheses at the end of the string.
    /// </summary>
    private static Regex _reDatumLabel = new Regex(@".*\(([A-Z][A-Z1-9]?)\)$");
    #endregion
}
