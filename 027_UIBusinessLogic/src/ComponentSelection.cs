/*
 * Base for a selection inside one toy that keeps the toy and its world-space selection rays; two
 * selections are equal here when their Toy compares equal with ==.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.BusinessLogic;

public abstract class ComponentSelection : IComponentSelection
{
    protected ComponentSelection(Toy toy, List<Ray> selectionRays)
    {
        Toy = toy;
        SelectionRaysInWorld = selectionRays;
    }

    public Toy Toy { get; }

    public List<Ray> SelectionRaysInWorld { get; }

    public virtual bool IsEqual(IComponentSelection compareTo)
    {
        return compareTo.Toy == Toy;
    }
}
