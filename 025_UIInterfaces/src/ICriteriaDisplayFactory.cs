using UI.Interfaces.Data;
using UI.Interfaces.UI;
using GARSALIA.Data.Metrology;

namespace UI.Interfaces
{
    /// <summary>
    /// This is a factory interface that defines the creation of all of the DisplayProperty values
    /// used by our criteria UI.
    /// </summary>
    public interface ICriteriaDisplayFactory : IHaveCriteria // criteria that we are for 
    {
        ITextValue CreateSourceNameDisplayProperty();
        ITextValue CreateNameDisplayProperty();
        ITextValue CreateCharacteristicIdDisplayProperty();
        /// <summary>
        /// Each call builds a new display property, so the caller owns it and should keep the
        /// result rather than call again.
        /// </summary>
        IDoubleDisplayValue CreateNominalDisplayProperty();
        IBoolValue CreateNominalOverriddenDisplayProperty();
        IBoolValue CreateIsActiveDisplayProperty();
        IDoubleDisplayValue CreateActualDisplayProperty();
        IDoubleDisplayValue CreateDeltaDisplayProperty();
        IDoubleDisplayValue CreateAmountOutDisplayProperty();


        /// <summary>From this we get the underlying presence of the tolerance.  This funcitonality aims to shorten the call
        /// chain to the tolerance to keep it easier to get the deviation state.   We need to get the dev state from the tolerance set
        /// because the entire set of criteria states may not all be known from outside of that toy.</summary>
        CriteriaDeviationState GetCriteriaDeviationState();

        /// <summary>
        /// Tells whether the deviation should be displayed for this criteria.
        /// </summary>
        bool IsDeviationVisible();

        /// <summary>
        /// Tells whether this criteria is active.
        /// </summary>
        bool IsActive();

        /// <summary>
        /// The observer that is used to allows us to listen for changes on the characteristic id.
        /// </summary>
        IObservable<System.EventArgs> CreateCharacteristicsIdChangedObserver();

    }
    /// <summary>
    /// This exists because some consumers of single criteria values treat a single and a multicriteria precisely the same.
    /// </summary>
    public interface ICriteriaDisplayMultiFactory : ICriteriaDisplayFactory
    {
        /// <summary>
        /// One single factory for each toy that makes up the multi criteria.
        /// </summary>
        List<ICriteriaDisplaySingleFactory> Factories { get; }
    }

    /// <summary>
    /// We were having to pass around the criteria factory, criteria id and tolerancetoy in htings like criteriadetail for example.  We aggregate that
    /// together in this single interface for runtime benefit and ease of use and to said ease passing around.
    /// </summary>
    public interface ICriteriaDisplaySingleFactory : ICriteriaDisplayFactory, IHaveCriteriaId
    {
        /// <summary>
        /// Formats the numeric values for this one criteria.
        /// </summary>
        IDoubleDisplayFactory DoubleDisplayFactory { get; }
        /// <summary>
        /// Supplies the toleranced criteria identified by the criteria id.
        /// </summary>
        ITolerancedCriteriaProvider TolerancedCriteriaProvider { get; }
    }
}
