namespace GARSALIA.Core
{
    /// <summary>
    /// A yes/no action parameter.
    /// </summary>
    public interface IActionParamBool : IActionParameter<bool>
    {
    }
}
