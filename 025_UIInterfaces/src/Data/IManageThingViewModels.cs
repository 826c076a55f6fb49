namespace UI.Interfaces.Data;

using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System;
using GARSALIA.Core.Annotations;
using GARSALIA.Core;

/// <summary>
/// Keeps the links between data objects and their view models.
/// </summary>
public interface IManageThingViewModels : IDisposable
{
    /// <summary>
    /// The lookups are thread-safe because view models can be created from other threads.
    /// </summary>
    GarsaliaThreadSafeDictionary<Cubby, ICubbyViewModel> CubbyLookup { get; }
    GarsaliaThreadSafeDictionary<Toy, IToyViewModel> ToyLookup { get; }

    /// <summary>
    /// Null when the object has not been wrapped yet.
    /// </summary>
    [CanBeNull] ICubbyViewModel ViewModelForCubby(Cubby cubby);
    [CanBeNull] IToyViewModel ViewModelForToy(Toy toy);

    IEnumerable<IToyViewModel> AllToyViewModels { get; }
    /// <summary>
    /// Every Created call must be matched by a Deleted call, or the lookup keeps stale entries.
    /// </summary>
    void OnCubbyViewModelCreated(ICubbyViewModel cubbyViewModel);
    void OnCubbyViewModelDeleted(ICubbyViewModel cubbyViewModel);
    void OnToyViewModelCreated(IToyViewModel toyViewModel);
    void OnToyViewModelDeleted(IToyViewModel deletedToyViewModel);
    /// <summary>
    /// Removes a batch of cubby view models together.
    /// </summary>
    void RemoveCubbyViewModels(IEnumerable<ICubbyViewModel> cubbyViewModelsToRemove);

    /// <summary>
    /// Runs the action once the view model for the toy exists, which may be at once.
    /// </summary>
    void OnToyWrapped(Toy toy, Action<IToyViewModel> action);
    void OnCubbyWrapped(Cubby cubby, Action<ICubbyViewModel> action);


    /// <summary>
    ///     creates a Task that will wait until the toy is wrapped, and the action done in response
    /// </summary>
    [CanBeNull] IToyViewModel WaitForToyToBeWrapped(Toy toy);

    /// <summary>
    ///     creates a Task that will wait until the cubby is wrapped, and the action done in response
    /// </summary>
    [CanBeNull]
    ICubbyViewModel WaitForCubbyToBeWrapped(Cubby cubby);

    event ToyAndViewModelHandler OnToyViewModelAddedToFacade;
    event ToyAndViewModelHandler OnToyViewModelRemovedFromFacade;
    event CubbyViewModelRemoved OnCubbyViewModelRemoved;

    /// <summary>
    ///     facadeManager calls this to signal that they have been merged into the primary lookup dictionary
    /// </summary>
    void ReleaseFossilizedLookups();

    /// <summary>
    /// Adds this manager's view models to a lookup that was built beforehand.
    /// </summary>
    void AddNewViewModelsToPreMadeLookup(IDictionary<Toy, IToyViewModel> lookup);

    /// <summary>
    ///     Makes no guarantee on whether we return a ViewModel connected to our UI or a Disconnected ViewModel
    /// </summary>
    ICubbyViewModel FindActiveOrInactiveCubbyViewModel(Cubby cubby);

    /// <summary>
    ///     Makes no guarantee on whether we return a ViewModel connected to our UI or a Disconnected ViewModel
    /// </summary>
    IToyViewModel FindActiveOrInactiveToyViewModel(Toy toy);

    /// <summary>
    ///     called by the appropriate lookup to implement wrapping behavior if necessary.
    ///     thread-safe
    /// </summary>
    void HandleToyWrapped(Toy toy, Action<IToyViewModel> action);

    /// <summary>
    ///     called by the appropriate lookup to implement wrapping behavior if necessary.
    ///     thread-safe
    /// </summary>
    void HandleCubbyWrapped(Cubby cub, Action<ICubbyViewModel> action);

    /// <summary>
    /// Points the lookups at newVm in place of oldVm.
    /// </summary>
    void ReplaceToyViewModels(IToyViewModel oldVm, IToyViewModel newVm);
    
    /// <summary>
    /// Merges one instance of a viewModelManager into this one, removing the given one.
    /// </summary>
    void Merge(IManageThingViewModels toMerge, MetrologyBuilding building);
}
