/*
 * Enumerates two selection modes: by name, or as an item.
 */
namespace BrasaVel.Actions.TreeOperations
{
    public enum SelectionType
    {
        ByName,
        AsItem
    }
}
