// The build-date decryption of the licence metadata (and its key) is not in this source tree,
// so every call is refused.
using System.Security.Cryptography;

namespace SA;

/// <summary>
/// Decryption of the licence metadata; unavailable in this build.
/// </summary>
public static class GarsaliaCipher
{
	/// <summary>
	/// Always throws: the build-date metadata cannot be read here.
	/// </summary>
	public static DateTime DecryptDate(byte[] data, string version)
	{
		throw new CryptographicException("The build-date metadata cannot be read in this build.");
	}
}
