using System.ComponentModel;

namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Table, class and nominal value source from which a nominally defined tolerance is looked up.
    /// </summary>
    public interface IGeneralToleranceSettings : INotifyPropertyChanged, IBlurSerializable
    {
        string ToleranceClass { get; set; }

        IToleranceTable ToleranceTable { get; }

        INominalValueProvider NominalValueProvider { get; set; }

        /// <summary>The table's tolerance for the current nominal value and class.</summary>
        IHighTolerance GetTolerance();

        void Set(IGeneralToleranceSettings generalToleranceSettings);
    }
}
