namespace GARSALIA.Enterprise.Models
{
    /// <summary>A named value identifying where and by whom the data was taken.</summary>
    public class TraceField
    {
        public TraceField(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }
}
