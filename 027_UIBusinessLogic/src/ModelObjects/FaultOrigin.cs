namespace UI.BusinessLogic.ModelObjects
{
    /// <summary>
    /// Whose code an exception was thrown in.
    /// </summary>
    public enum FaultOrigin
    {
        Unknown,
        Application,
        Third_Party
    }
}
