/*
 * Three horizontal alignments, Left to Right, come first, followed by three vertical ones, Top to
 * Bottom.
 */
namespace UI.BusinessLogic.Commands;

public enum AlignmentType
{
    Left,
    Center,
    Right,
    Top,
    Middle,
    Bottom
}
