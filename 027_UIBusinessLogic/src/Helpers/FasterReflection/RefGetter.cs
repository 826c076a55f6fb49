/*
 * Returns a reference to a field of an object, so callers can read or write it in place.
 */
namespace UI.BusinessLogic.Helpers.FasterReflection;

public delegate ref TField RefGetter<TObject, TField>(TObject obj);
