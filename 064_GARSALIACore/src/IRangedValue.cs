namespace GARSALIA.Core
{
    /// <summary>
    /// The default and the range of a value.
    /// </summary>
    public interface IRangedValue<T>
    {
        T defaultValue { get; }
        T MinRange { get; }
        T MaxRange { get; }
    }
}
