using System.ComponentModel;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.Interfaces
{
    /// <summary>
    /// Defines the aggregate object to which all of the display properties belong.
    /// All Criteria represent all items that might be on the report that that will have an actual.  They
    /// are acquired off of a tolToy.
    /// </summary>
    public interface ICriteria : IToyViewModel<IToyWithTolerancedCriteriaSet>, IExposeToy<Toy>, IRefreshable, INotifyPropertyChanged
    {
        /// <summary>
        /// For a multitoy (a collection of criteria from multiple toys), this will not actually contain a tolerance toy,
        /// but the toydataviewmodels that one could use to get a tolerance toy
        /// </summary>
        ITolerancedCriteriaSetProvider CriteriaSetProvider { get; }       

        /// <summary>
        /// Records which criteria are active for this toy.
        /// </summary>
        ActiveCriteria ActiveCriteria { get; }

    }
}
