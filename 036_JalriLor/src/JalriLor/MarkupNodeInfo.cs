namespace JalriLor
{
    /// <summary>
    /// A markup (PMI) node met while walking a model: its Exchange entity type and its name.
    /// </summary>
    public class MarkupNodeInfo
    {
        public A3DEEntityType NodeType;
        public string Name;
    }
}
