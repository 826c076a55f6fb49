namespace GARSALIA.Core.Serializing.Exceptions
{
    /// <summary>
    /// Thrown by <see cref="GARSALIA.Core.BlurSerializer"/> when a stream cannot be written or read back.
    /// </summary>
    public class BlurSerializerException : Exception
    {
        public BlurSerializerException(string message) : base(message) { }
    }
}
