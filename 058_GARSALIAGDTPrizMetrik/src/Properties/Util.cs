using GARSALIA.Core;

namespace GARSALIA.GDT.PrizMetrik.Properties
{
    /// <summary>
    /// Defaults shared by the PrizMetrik provider.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Translator used until the host assigns one; the test double answers every key.
        /// </summary>
        public static readonly ITranslate DefaultTranslator = new TranslateTestDouble();
    }
}
