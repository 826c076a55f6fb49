/*
 * Declares an indexable, countable view over elements of type T.
 */
namespace valradex
{
    public interface IMSpan<T>
    {
        T this[MULongIndex index] { get; set; }

        MULongIndex Count { get; }
    };
}
