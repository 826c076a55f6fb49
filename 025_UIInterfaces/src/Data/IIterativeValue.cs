/*
 * A labeled, visible value the user can step up or down, with commands for the start and end of a
 * drag.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Data.Framework;
using System.Windows.Input;

public interface IIterativeValue : IRefreshable, IVisible
{
    string Label { get; }
    string Tooltip { get; }
    bool IsEnabled { get; }
    void OnIncreaseStep();
    void OnDecreaseStep();
    ICommand OnDragStarted { get; }
    ICommand OnDragEnded { get; }
}
