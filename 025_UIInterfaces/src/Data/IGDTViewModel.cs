/*
 * A refreshable, disposable GD&T view model that lists its refreshable properties and takes an
 * action used to force it closed.
 */
namespace UI.Interfaces.Data;

using System.Collections.Generic;
using System.ComponentModel;
using System;

public interface IGDTViewModel : IRefreshable, INotifyPropertyChanged, IDisposable
{
    List<IRefreshable> GetRefreshableProperties();
    void SetForceClose(Action forceCloseAction);
}
