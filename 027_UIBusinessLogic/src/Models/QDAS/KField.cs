/*
 * K fields carry explicit numbers rather than positions. Declaration order can therefore change
 * freely, but each number must stay as written. None is minus one, which lies outside every other
 * number here.
 */
namespace UI.BusinessLogic.Models.QDAS;

public enum KField
{
    None = -1,

    TotalCharacteristicsInFile  = 100,
    PartNumber                  = 1001,
    PartDescription             = 1002,
    Operator                    = 1222,
    /// <summary>
    /// DateTime and SerialNumber sit among the part-level fields but carry small numbers, so
    /// numeric order differs from declaration order.
    /// </summary>
    DateTime                    = 4,
    SerialNumber                = 14,

    CharacteristicValue         = 1,
    Attribute                   = 2,

    CharacteristicNumber        = 2001,
    CharacteristicDescription   = 2002,
    CharacteristicType          = 2004,
    GroupTypePositionalTolerance = 2008,
    MeasuredQuantity             = 2009,

    CharacteristicNominal       = 2101,
    CharacteristicLowTol        = 2112,
    CharacteristicHighTol       = 2113,
    LowerLimitType              = 2120,
    UpperLimitType              = 2121,
    GroupDescription            = 5002,
    CharacteristicsGroupChildren = 5102,
    NodeContainsNode             = 5103,
    PartDefinition             = 5111,
    CharacteristicsGroup       = 5112,
    GroupElement                = 5113
}
