// Stand-in for Numerics.NET.License (Extreme Optimization): no licence key can be checked here, so every key is refused.
using System.ComponentModel;

namespace Numerics.NET
{
    /// <summary>Licence check of the library; it must pass before the library is used.</summary>
    public static class License
    {
        /// <summary>Always throws: the stand-in holds no way to validate a key.</summary>
        public static void Verify(string user, string company, string key)
        {
            throw new LicenseException(typeof(License), null,
                $"Numerics.NET: the licence key for '{user}' ({company}) is not valid.");
        }
    }
}
