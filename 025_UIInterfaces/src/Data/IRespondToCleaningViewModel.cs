/*
 * A toy view model with the shared contracts that also receives an OnCleaned call so it can
 * respond to cleaning.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.ComponentModel;

public interface IRespondToCleaningViewModel : IToyViewModel,
                                               INotifyPropertyChanged,
                                               IHaveToyVmEventManager,
                                               IExposeToy,
                                               IExposeToy<Toy>,
                                               IRefreshable,
                                               IBlurSerializable
{
    void OnCleaned();
}
