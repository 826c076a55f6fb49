/*
 * The base label factory, which builds one tolerance label string.
 */
namespace UI.Interfaces.Tolerance.Label;

public interface IToleranceLabelFactory
{
    string CreateToleranceLabel();
}
