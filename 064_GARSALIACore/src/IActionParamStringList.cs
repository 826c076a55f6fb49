namespace GARSALIA.Core
{
    /// <summary>
    /// A list of string options of which one is selected.
    /// </summary>
    public interface IActionParamStringList : IActionParameter
    {
        IEnumerable<IActionParamString> Modes { get; }
        IActionParamString Selected { get; set; }
        IActionParamString GetSelected();
        void SetSelected(IActionParamString selected);
        bool SelectParam(string mode);
        void AddMode(string name, bool selected = false);
        List<string> GetAllModes();
    }
}
