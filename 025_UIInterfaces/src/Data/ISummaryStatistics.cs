using GARSALIA.Core;

namespace UI.Interfaces.Data
{
    /// <summary>
    /// Display-ready statistics of a magnitude set; each value formats itself for binding.
    /// </summary>
    public interface IStatisticsBindable
    {
        IDoubleDisplayValue MinMagnitude { get; }
        IDoubleDisplayValue MaxMagnitude { get; }
        /// <summary>
        /// Largest absolute value, which can come from either MinMagnitude or MaxMagnitude; for
        /// example min -3 and max 2 give 3.
        /// </summary>
        IDoubleDisplayValue MaxAbsMagnitude { get; }
        IDoubleDisplayValue Avg { get; }
        IDoubleDisplayValue RmsMagnitude { get; }
        IIntDisplayValue Count { get; }

        /// <summary>
        /// Summary may include more than one subject and more than one reference.
        /// These statistics are composited upon creation using object.Combine(object).
        /// If all statistics are in good spec, this field will report a magnitude of 0.
        /// If any statistics are nominal, this value will report as NaN.
        /// </summary>
        StatisticsDouble ErrorStatistics { get; }
    }

    /// <summary>
    /// Implemented by view models that show summary statistics.
    /// </summary>
    public interface ISummaryStatistics
    {
        IStatisticsBindable SummaryStatisticsBindable { get; }
    }
}
