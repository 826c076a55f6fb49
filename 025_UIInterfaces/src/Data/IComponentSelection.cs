/*
 * A selected component of a toy, with the world-space rays that picked it and an equality check
 * between selections.
 */
using GARSALIA.Data.Metrology;

namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.Collections.Generic;

public interface IComponentSelection : ISelectedItem
{
    Toy Toy { get; }
    List<Ray> SelectionRaysInWorld { get; }

    bool IsEqual(IComponentSelection compareTo);
}
