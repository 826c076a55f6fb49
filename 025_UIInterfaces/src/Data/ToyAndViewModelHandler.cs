/*
 * Delegate shapes for swapping an old toy view model for a new one and for adding a toy with its
 * view model.
 */
using GARSALIA.Data.Framework;

namespace UI.Interfaces.Data;

public delegate void ToyViewModelSwappedHandler(IToyViewModel oldToyVm, IToyViewModel newToyVm);

public delegate void ToyAndViewModelHandler(Toy addedToy, IToyViewModel addedToyVm);
