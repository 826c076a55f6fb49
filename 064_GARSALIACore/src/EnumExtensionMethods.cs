namespace GARSALIA.Core
{
    /// <summary>
    /// Enum helpers.
    /// </summary>
    public static class EnumExtensionMethods
    {
        /// <summary>All values of the enum, in declaration order.</summary>
        public static IEnumerable<TEnum> GetEnumValues<TEnum>() where TEnum : Enum => Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
    }
}
