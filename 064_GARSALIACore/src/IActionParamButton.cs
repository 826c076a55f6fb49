namespace GARSALIA.Core
{
    /// <summary>
    /// An action parameter shown as a button; it records whether it was pressed.
    /// </summary>
    public interface IActionParamButton : IActionParameter
    {
        bool bIsPressed { get; set; }
    }
}
