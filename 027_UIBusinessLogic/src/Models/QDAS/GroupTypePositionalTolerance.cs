/*
 * The codes are explicit and not consecutive, so casting any other integer gives an unnamed value.
 */
namespace UI.BusinessLogic.Models.QDAS;

public enum GroupTypePositionalTolerance
{
    None            = 0,
    GroupType       = 2,
    GroupType3d     = 10
}
