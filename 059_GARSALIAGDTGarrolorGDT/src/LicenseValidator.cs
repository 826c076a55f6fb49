using System.Linq;

namespace GARSALIA.GDT.GarrolorGDT
{
    /// <summary>
    /// A class containing a single static method that takes a byte array as input and returns a byte array.
    /// 
    /// This doesn't do any encoding or decoding. It just mangles the input.
    /// 
    /// It is to be given as a validation function to the ValidateLicense method in LogItFactory so (limited) logging abilities can be restored
    /// in Garrolor
    /// </summary>
    internal static class LicenseValidator
    {
        /// <summary>
        /// The output is always a 20-byte SHA-1 digest of the 16 fixed prefix bytes followed by the
        /// input, whatever the input length.
        /// </summary>
        public static byte[] ValidateLicense(byte[] input)
        {
            byte[] sacraficialBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // The prefix goes before the input, so changing its length or contents changes every
            // result.
            byte[] saltedInput = sacraficialBytes.Concat(input).ToArray();
            var sha1 = System.Security.Cryptography.SHA1.Create();
            byte[] hashedInput = sha1.ComputeHash(saltedInput);
            return hashedInput;
        }
    }
}
