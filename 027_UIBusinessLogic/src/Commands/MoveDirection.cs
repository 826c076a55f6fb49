/*
 * A two-way choice of direction, with Forward as zero and Backward as one.
 */
namespace UI.BusinessLogic.Commands;

public enum MoveDirection
{
    Forward,
    Backward
}
