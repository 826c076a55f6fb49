using CommonServiceLocator;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Interface used to implement details behavior for PointGroupMeasurement view models. 
    /// </summary>
    public interface IPointGroupMeasurementViewModel : IToyViewModel, IToyWithToleranceDeviation
    {
        /// <summary>
        /// Gets the view models that represent the individual measurement cycles of the Roll Style Measurement.
        /// </summary>
        MeasurementCyclesBindable MeasurementCycleViewModels { get; }
    }
}
