/*
 * Receives selection changes as added and removed cubby view-model lists, with their source and
 * the Control-key state.
 */
using UI.Interfaces.Prompting;

namespace UI.Interfaces.Data
{
    public interface ISelectionChanged
    {
        void SelectionChanged(List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes, SelectionSource selectionSource, bool controlKeyDown);
    }
}
