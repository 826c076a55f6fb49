namespace GARSALIA.Core
{
    /// <summary>
    /// An object written by <see cref="BlurSerializer"/>. Implementers also have a constructor taking a
    /// <see cref="BlurSerializer"/> that reads back, in the same order, what <see cref="Serialize"/> wrote.
    /// </summary>
    public interface IBlurSerializable
    {
        void Serialize(BlurSerializer s);
    }
}
