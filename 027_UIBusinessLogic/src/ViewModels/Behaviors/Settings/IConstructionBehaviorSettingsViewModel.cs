using UI.BusinessLogic.DisplayProperties;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    /// <summary>
    /// Serialized under this name and version, so renaming the key breaks saved data.
    /// </summary>
    [Blur("IConstructionBehaviorSettingsViewModel", 0)]
    public interface IConstructionBehaviorSettingsViewModel : IRefreshable, IBlurSerializable
    {
        /// <summary>
        /// Gets or sets a value indicating whether to limit the number of measurements that contribute to the fit.
        /// if false then the value is ignored otherwise,
        /// after U.F.C.O it is set to the value of <see cref="MeasurementLimit"/>
        /// before U.F.C.O it is set to 3
        /// Default True
        /// </summary>
        bool IsMeasurementLimitEnabled { get; set; }

        /// <summary>
        /// Gets or sets the number of measurements that contribute to the fit.
        /// if <see cref="IsMeasurementLimitEnabled"/> is false then the value is ignored otherwise,
        /// after U.F.C.O it is set to the value of <see cref="MeasurementLimit"/>
        /// before U.F.C.O it is set to 3
        /// Default 3
        /// </summary>
        int MeasurementLimit { get; set; }

        #region Display Properties

        /// <summary>
        /// Bound display wrappers for the two settings above.
        /// </summary>
        IntValue MeasurementLimitDisplay { get; }

        BoolValue MeasurementLimitEnabledDisplay { get; }

        #endregion Display Properties

        /// <summary>
        /// The facade arrives after construction and must be assigned before use.
        /// </summary>
        void OnFacadeAssigned(IFacade facade);
    }
}
