/*
 * A component selection that stores what is selected as a thread-safe set of integer indices.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;

public interface IIndexBasedComponentSelection : IComponentSelection, ISelectedItem
{
    GarsaliaThreadSafeHashSet<int> SelectedIndices { get; }
}
