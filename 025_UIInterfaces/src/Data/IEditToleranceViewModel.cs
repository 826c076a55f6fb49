/*
 * A refreshable tolerance editor with a change-checking factory and a validity check for its
 * display properties.
 */
namespace UI.Interfaces.Data;

public interface IEditToleranceViewModel : IRefreshable
{
    ICheckIfToleranceChanges Factory { get; }
    bool DisplayPropertiesAreValid();
}
