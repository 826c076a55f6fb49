using System.ComponentModel;

namespace GARSALIA.Core
{
    /// <summary>
    /// A named, serializable parameter of an instrument action.
    /// </summary>
    public interface IActionParameter : IBlurSerializable, INotifyPropertyChanged
    {
        string name { get; set; }
        string displayName { get; }
        int id { get; }
        bool isReadOnly { get; set; }
        bool showMe { get; set; }
        void SetEqualTo(IActionParameter input);
        void TraceOut();
    }
}
