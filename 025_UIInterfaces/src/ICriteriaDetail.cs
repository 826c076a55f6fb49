using GARSALIA.Data.Metrology;
using System.ComponentModel;
using System;
using UI.Interfaces.Data;

namespace UI.Interfaces
{
    /// <summary>Represents an item that can be displayed in the criteria grid.</summary>
    public interface ICriteriaDetail : IRefreshable, ICultureChanged, IDisposable, INotifyPropertyChanged, IHaveCriteria
    {
        /// <summary>Does this pertain to an active criteria.</summary>
        bool Active { get; }

        /// <summary>Display for the active indication.</summary>
        IBoolValue ActiveDisplay { get; }

        /// <summary>This criteria's deviation state (IE in, out)</summary>
        CriteriaDeviationState CriteriaDeviationState { get; }

        /// <summary>A source name.</summary>
        ITextValue SourceName { get; }

        /// <summary>Name</summary>
        ITextValue Name { get; }

        /// <summary>A name - this is the same as name, but is used in isolated circustances.</summary>
        ITextValue CharacteristicId { get; }

        /// <summary>Nominal</summary>
        IDoubleDisplayValue Nominal { get; }

        /// <summary>Whether or not a nominal has been overridden.</summary>
        IBoolValue NominalOverridden { get; }

        /// <summary>Actual</summary>
        IDoubleDisplayValue Actual { get; }

        /// <summary>Actual as a string.</summary>
        string ActualString { get; }

        /// <summary>Delta</summary>
        IDoubleDisplayValue Delta { get; }

        /// <summary>Delta as string.</summary>
        string DeltaString { get; }

        /// <summary>Amount out</summary>
        IDoubleDisplayValue AmtOut { get; }

        /// <summary>Amount out as string</summary>
        string AmountOutString { get; }

        /// <summary>Tolerance as string</summary>
        string ToleranceString { get; }

        /// <summary>
        /// Factory that built this row's display properties.
        /// </summary>
        ICriteriaDisplayFactory CriteriaDisplayFactory { get; }

        /// <summary>
        /// Factory for this row's tolerance display.
        /// </summary>
        IToleranceDisplayFactory ToleranceDisplayFactory { get; }
    }


}
