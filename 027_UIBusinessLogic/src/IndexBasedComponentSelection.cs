/*
 * Component selection that carries a thread-safe set of indices into its toy; equality also
 * requires the other selection to be index-based with exactly the same index set.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.BusinessLogic;

public class IndexBasedComponentSelection : ComponentSelection, IIndexBasedComponentSelection
{
    public IndexBasedComponentSelection(Toy toy, IEnumerable<int> indices, List<Ray> selectionRays)
        : base(toy, selectionRays)
    {
        // Duplicate indices in the input collapse into one entry.
        SelectedIndices = new GarsaliaThreadSafeHashSet<int>(indices);
    }

    public GarsaliaThreadSafeHashSet<int> SelectedIndices { get; protected set; }
    
    public override bool IsEqual(IComponentSelection compareTo)
    {
        if (!base.IsEqual(compareTo) ||
            compareTo is not IndexBasedComponentSelection i)
        {
            return false;
        }
        // Copies the set into a plain HashSet so SetEquals ignores order, e.g. {1,2} equals {2,1}.
        var indHash = new HashSet<int>(SelectedIndices);
        return indHash.SetEquals(i.SelectedIndices);
    }
}
