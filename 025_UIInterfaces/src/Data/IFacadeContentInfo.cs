/*
 * Tracks what content a facade holds. Increment and decrement calls for CAD, instrument, cloud and
 * mesh toys drive counts and existence flags. It also keeps a set of all planes and a registry of
 * command reactors, which it uses to collect the commands those reactors respond to. Calls come in
 * increment and decrement pairs for each kind of content.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Collections.Generic;
using System.ComponentModel;
using Commands.Base;

public interface IFacadeContentInfo : INotifyPropertyChanged
{
    int CadToyCount { get; }
    bool CadExistsInFacade { get; }
    void IncrementCadCount(CADToy cad);
    void DecrementCadCount(CADToy cad);

    bool InstrumentsExistInFacade { get; }
    void IncrementInstrumentCount(Instrument inst);
    void DecrementInstrumentCount(Instrument inst);

    bool CloudsExistInFacade { get; }
    void IncrementCloudCount(Cloud cld);
    void DecrementCloudCount(Cloud cld);

    int FullMeshToyCount { get; }
    bool FullMeshExistInFacade { get; }
    void IncrementMeshCount(MeshToy mesh);
    void DecrementMeshCount(MeshToy mesh);

    /// <summary>
    /// Uses the thread-safe hash set type, unlike the count and flag members around it.
    /// </summary>
    GarsaliaThreadSafeHashSet<PlaneToy> AllPlanes { get; }

    /// <summary>
    /// Adds a list of elements to the given list that the given command has an affect on
    /// </summary>

    void AddCommandReactor(IReactToCommands toAdd);
    void RemoveCommandReactor(IReactToCommands toRemove);
    /// <summary>
    /// Returns nothing and fills the caller's listToModify, using the reactors passed in.
    /// </summary>
    void GetCommandReactions(List<ICommandBase> listToModify, List<IReactToCommands> reactors);
    List<IReactToCommands> GetCommandReactors();
}
