/*
 * Delegate signatures for a context-changed notification and for a removed cubby view model.
 */
namespace UI.Interfaces.Data;

public delegate void ContextChangedHandler();

public delegate void CubbyViewModelRemoved(ICubbyViewModel removedCubbyVm);
