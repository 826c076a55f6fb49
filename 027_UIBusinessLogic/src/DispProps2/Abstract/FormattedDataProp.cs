using System;
using System.Collections.Generic;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DispProps2.Abstract
{
    /// <summary>
    /// Base class for data properties that store data in the 
    /// building in one unit and display or retrieve it in another unit, through a
    /// facade that knows how to convert between the two.
    /// </summary>
    /// <typeparam name="TBldg">Type of value used/stored in the building</typeparam>
    /// <typeparam name="TUnitType">Type of the unit for converting between building and user display</typeparam>
    /// <typeparam name="TBldgNullable">Type of value used/stored in the building</typeparam>
    public abstract class FormattedDataProp<TBldg, TUnitType, TBldgNullable> : DataProp<TBldg, TBldgNullable>
    {
        /// <summary>
        /// The facade is held as a functor and resolved on each use, so constructing the property
        /// does not require a facade to exist yet.
        /// </summary>
        private readonly Func<IFacade> _facade;
        /// <summary>
        /// Stored and display units are kept as a pair; conversion always runs between exactly
        /// these two, in whichever direction is needed.
        /// </summary>
        private readonly TUnitType _datasourceUnits;
        private readonly TUnitType _displayUnits;

        /// <summary>
        /// Constructor for FormattedDataProp abstract base class.
        /// </summary>
        /// <param name="facade">Functor to retrieve IFacade</param>
        /// <param name="data">Functor to retrieve getter data</param>
        /// <param name="dataSource">Functor returning building values</param>
        /// <param name="isReadOnly">Whether this prop is readonly</param>
        /// <param name="datasourceUnits">Unit of measure of stored data</param>
        /// <param name="displayUnits">Display Unit of measure</param>
        protected FormattedDataProp(Func<IFacade> facade, Func<List<object>> data, Func<TBldgNullable> dataSource, bool isReadOnly, TUnitType datasourceUnits, TUnitType displayUnits)
            : base(data, dataSource, isReadOnly)
        {
            // Only stores the arguments; nothing is fetched or converted at construction time.
            _facade = facade;
            _datasourceUnits = datasourceUnits;
            _displayUnits = displayUnits;
        }
    }
}
