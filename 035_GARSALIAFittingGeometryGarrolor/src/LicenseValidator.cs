/*
 * Answers the filtering library's license callback by returning the SHA-1 hash of a fixed 16-byte
 * prefix followed by the bytes it supplies.
 */
using System.Linq;
using System.Security.Cryptography;

namespace GARSALIA.Fitting.Geometry.Garrolor;

internal static class LicenseValidator
{
    public static byte[] ValidateLicense(byte[] input)
    {
        byte[] prefix = [
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        ];
        byte[] saltedInput = prefix.Concat(input).ToArray();
        SHA1 sha1 = SHA1.Create();
        return sha1.ComputeHash(saltedInput);
    }
}
