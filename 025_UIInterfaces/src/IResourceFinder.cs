/*
 * Finds keyed resources, untyped or as a class type, with nullable results, and opens streams by
 * Uri.
 */
using System.IO;

namespace UI.Interfaces;

public interface IResourceFinder
{
	object? TryFindResource(string key);

	TResourceType? TryFindResource<TResourceType>(string key) where TResourceType : class;

	Stream GetResourceStream(Uri uri);
}
