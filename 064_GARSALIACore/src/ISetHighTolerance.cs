using System.ComponentModel;

namespace GARSALIA.Core
{
    /// <summary>
    /// An editable upper-limit tolerance that reports its changes.
    /// </summary>
    public interface ISetHighTolerance : IHighTolerance, INotifyPropertyChanged
    {
        new double Upper { get; set; }
    }
}
