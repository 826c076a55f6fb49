/*
 * Exposes the warning offset and the stop value as display values, with property change, refresh
 * and disposal.
 */
using System.ComponentModel;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.UI;

namespace UI.Interfaces.Data;

public interface IWarningStopValueSettingsViewModel : INotifyPropertyChanged, IDisposable, IRefreshable
{
    IDoubleDisplayValue WarningOffset { get; }
    IDoubleDisplayValue StopValue { get; }
}
