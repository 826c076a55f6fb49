/*
 * Exposes a read-only units profile for the implementing object.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;

public interface IHaveUnitsProfile
{
    UnitsProfile UnitsProfile { get;
    }
}
