namespace GARSALIA.Core
{
    /// <summary>
    /// An action parameter holding one value of type T.
    /// </summary>
    public interface IActionParameter<T> : IActionParameter
    {
        T value { get; set; }
    }
}
