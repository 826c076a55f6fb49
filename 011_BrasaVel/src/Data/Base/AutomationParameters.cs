namespace BrasaVel.Data.Base
{
    /// <summary>
    /// A script line and what parsing it found: the command type, its inputs and its outputs.
    /// </summary>
    public class AutomationParameters : IAutomationParameters
    {
        public string CommandString { get; set; }
        public Type CommandType { get; set; }
        public Dictionary<string, string> ReturnedValues { get; set; }
        public List<InputAttribute> AttributesList { get; set; }
        public List<string> AttributesNames { get; set; }
        public Dictionary<string, object> NativeValues { get; set; }
        public Dictionary<string, OutputAttribute> OutputNames { get; set; }
    }
}
