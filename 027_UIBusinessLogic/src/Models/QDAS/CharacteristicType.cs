namespace UI.BusinessLogic.Models.QDAS;

/// <summary>
/// Numeric values are written as export codes, so they must not be renumbered.
/// </summary>
public enum CharacteristicType
{
    /*
     * Defined by the countries quality testing association ("Verband der deutschen Automobilindustrie")
     */
    Variable            = 0,
    Attribute           = 1,
    ClassifiedVariable  = 2,
    Ordinal             = 3,
    Nominal             = 4,
    ErrorType           = 5,
    ErrorLogSheet       = 6
}
