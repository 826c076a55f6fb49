/*
 * Gives settings view models change notification and a shared event aggregator. The aggregator is
 * fetched lazily from the IoC container and cached in one static field for all subclasses; while
 * IoC.Current is null, the lookup is retried on later reads.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Events;
using UI.Injection;

namespace UI.Settings.Base
{
    public abstract class SettingsViewModelBase : INotifyPropertyChanged
    {
        private static IEventAggregator _aggregator;
        protected static IEventAggregator Aggregator => _aggregator ??= IoC.Current?.Container.GetInstance<IEventAggregator>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
