namespace GARSALIA.Core
{
    /// <summary>
    /// A string action parameter; as an option of a string list it can be the selected one.
    /// </summary>
    public interface IActionParamString : IActionParameter<string>
    {
        string defaultValue { get; }
        bool selected { get; set; }
    }
}
