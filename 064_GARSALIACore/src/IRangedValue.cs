namespace GARSALIA.Core
{
    /// <summary>
    /// A value with a default and a range.
    /// </summary>
    public interface IRangedValue<T>
    {
        T value { get; set; }
        T defaultValue { get; }
        T MinRange { get; }
        T MaxRange { get; }
    }
}
