using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    /// <summary>
    /// Serialized under this name and version; keep the key stable.
    /// </summary>
    [Blur("IConstructionBehaviorViewModelBase", 0)]
    public interface IConstructionBehaviorViewModelBase<out TConstructionBehaviorSettingsVm>
        : IRefreshable, IBlurSerializable
        where TConstructionBehaviorSettingsVm : IConstructionBehaviorSettingsViewModel
    {
        void OnFacadeAssigned(IFacade facade);
        ConstructionBehavior ConstructionBehavior { get; }

        /// <summary>
        /// Returns a dictionary containing Criteria and if it should be selected by default.
        /// These values are only initialized once, after the ViewModel is constructed.
        /// </summary>
        /// <returns>
        /// works off of build mode see <see cref="BuildModeHelpers"/>
        /// </returns>
        Dictionary<Criteria, bool> GetDefaultCriteria();

        TConstructionBehaviorSettingsVm Settings { get; }

        bool ActualConstructionMethodVisible { get; }

        /// <summary>
        /// The list of criteria that should not be explicitly displayed.
        /// </summary>
        /// <returns></returns>
        List<Criteria> CriteriaTypesToHide();
    }
}
