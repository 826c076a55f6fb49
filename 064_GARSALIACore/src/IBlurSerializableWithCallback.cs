namespace GARSALIA.Core
{
    /// <summary>
    /// A serializable object told when the whole graph has been read, and again after all such objects were told.
    /// </summary>
    public interface IBlurSerializableWithCallback : IBlurSerializable
    {
        void OnGraphDeserialized(BlurSerializer s);

        void OnPostGraphDeserialized(BlurSerializer s);
    }
}
