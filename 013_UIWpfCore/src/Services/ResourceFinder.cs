using System;
using System.Composition;
using System.IO;
using System.Windows;
using UI.Interfaces;

namespace UI.WpfCore.Services
{
    /// <summary>
    /// Provides the ability to access <see cref="Application.Current"/> Resources.
    /// </summary>
    /// <seealso cref="UI.Interfaces.IResourceFinder" />
    [Export(typeof(IResourceFinder))]
    [Shared]
    public class ResourceFinder : IResourceFinder
    {
        /// <summary>
        /// Attempts to find the resource uniquely referenced by the key.
        /// </summary>
        /// <param name="key">The resource reference key.</param>
        /// <returns>Either a valid reference to the resource that the key identifies or null.</returns>
        public object TryFindResource(string key)
        {
            // Blank or whitespace keys never reach the resource lookup and simply yield null.
            if (string.IsNullOrWhiteSpace(key)) return null;

            // Without a running application, such as in unit tests, this returns null instead of
            // throwing.
            return Application.Current?.TryFindResource(key);
        }

        /// <summary>
        /// Attempts to find the resource uniquely referenced by the key.
        /// </summary>
        /// <param name="key">The resource reference key.</param>
        /// <returns>Either a valid reference to the resource that the key identifies or null.</returns>
        public TResourceType TryFindResource<TResourceType>(string key)
            where TResourceType : class
        {
            if (string.IsNullOrWhiteSpace(key)) return null;

            // A resource that exists but has another type also yields null, so callers cannot tell
            // it apart from a missing key.
            return Application.Current?.TryFindResource(key) as TResourceType;
        }

        /// <summary>
        /// Returns null when the URI names no resource; the caller owns and must dispose the
        /// stream.
        /// </summary>
        public Stream GetResourceStream(Uri uri)
        {
            return Application.GetResourceStream(uri)?.Stream;
        }
    }
}
