namespace GARSALIA.Core
{
    /// <summary>
    /// Marks a class of translatable strings: each public static string property is one entry, looked
    /// up under its own name.
    /// </summary>
    public interface ITranslationTable
    {
    }
}
