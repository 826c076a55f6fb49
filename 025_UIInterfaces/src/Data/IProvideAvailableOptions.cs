/*
 * Lists the available options of type T and says whether that list can change; T is covariant.
 */
namespace UI.Interfaces.Data;

using System.Collections.Generic;

public interface IProvideAvailableOptions<out T>
{
    IEnumerable<T> GetAvailableOptions();
    bool OptionsCanChange { get; }
}
