namespace UI.Injection
{
    /// <summary>
    /// A named argument for the running script.
    /// </summary>
    public class ScriptArgumentPayload
    {
        public string ArgumentName { get; set; }

        public object ArgumentValue { get; set; }
    }
}
