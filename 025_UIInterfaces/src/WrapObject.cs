namespace UI.Interfaces;

/// <summary>
/// This allows for a paradigm to have the non-UI part of the code return Type A, and for the UI part to return Type B that wraps the
/// result of A.  An example of this is when Facets and FacetsProvider (Facets is Type A, and FacetsProvider is Type B)
/// A difference between this interface and <see cref="IToyViewModel"/> is that Wrap will create a <see cref="IDisposable"/> object that must be Disposed
/// by the caller to avoid a memory leak.  Where as in IToyViewModel the <see cref="IToyViewModel.GetToy"/> method is communicating with an instance that
/// has already been created.
/// Unwrapping is very simple and requires no memory to dispose, but having this method included in this interface allows for any client
/// to not need to know the object it is calling is Wrapping or Unwrapping.
/// </summary>
/// <typeparam name="TUnwrapped">The type it excepts to Wrap</typeparam>
/// <typeparam name="TWrapped">The type it gets from Unwrap</typeparam>
public interface IWrapObject<TUnwrapped, TWrapped>
{
	TUnwrapped Unwrap(TWrapped wrapped);
	/// <summary>
	/// By the rule above, each wrapped result is IDisposable and the caller owns its disposal.
	/// </summary>
	TWrapped Wrap(TUnwrapped unwrapped);

	/// <summary>
	/// Compares unwrapped values, so wrappers of equal objects can be matched.
	/// </summary>
	IEqualityComparer<TUnwrapped> UnwrappedComparer { get; }
}
