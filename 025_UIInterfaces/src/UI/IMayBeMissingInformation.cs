/*
 * Flags missing information and supplies text that describes it.
 */
namespace UI.Interfaces.UI;

public interface IMayBeMissingInformation
{
    bool MissingInformation { get; }

    string InformationText { get; }
}
