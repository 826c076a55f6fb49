/*
 * Reacts to toy renames and receives the running list of renamed toys.
 */
namespace UI.Interfaces.Data;

using System.Collections.Generic;
using GARSALIA.Data.Framework;

public interface IRespondToRename
{
    void OnToyRenamed(List<Toy> runningListOfRenamedToys);
}
