/*
 * Holds the application's current localization culture and notifies UI bindings when it changes. A
 * requested culture is resolved against ResxLocalizationProvider.AvailableCultures. The result is
 * written to the current thread's cultures, then announced through PropertyChanged and through
 * DictionaryEvent, a static registry of weakly held listeners such as LocalizerExtension. The
 * constructor subscribes to the global GUI culture-changed event and Dispose releases that
 * subscription. A missing-key event lets handlers ask the caller to refresh, and design-mode
 * detection is computed once and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.WpfCore.Localization.Extensions;
using UI.WpfCore.Localization.Providers;

namespace UI.WpfCore.Localization.Engine
{
	/// <summary>
	/// For CultureChanged events, Tag carries the culture that was requested, not the one the
	/// setter finally resolved.
	/// </summary>
	public class DictionaryEventArgs : EventArgs
	{
		public DictionaryEventType Type { get; private set; }
		public object Tag { get; private set; }

		public DictionaryEventArgs(DictionaryEventType type, object tag)
		{
			Type = type;
			Tag = tag;
		}

		public override string ToString()
		{
			return Type + @": " + Tag;
		}
	}

	public sealed class LocalizeDictionary : DependencyObject, INotifyPropertyChanged, IDisposable
	{
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.Name);
		/// <summary>
		/// This lock is static, so design-mode lookups are serialized across all instances.
		/// </summary>
		private static readonly object SyncRoot = new object();
		private CultureInfo culture;
		private bool outputMissingKeys;
		/// <summary>
		/// Null means design mode has not been computed yet. After the first call it holds the
		/// cached answer.
		/// </summary>
		private bool? _isInDesignMode;
		/// <summary>
		/// This is the registration returned by the global culture-changed event in the
		/// constructor. Dispose releases it.
		/// </summary>
		private IDisposable _token;

		#region internal Classes

		/// <summary>
		/// Execute expects the parameter to be a culture name string and builds a new CultureInfo
		/// from it. An unknown name makes the CultureInfo constructor throw.
		/// </summary>
		internal class CultureInfoDelegateCommand : ICommand
		{
			private readonly Predicate<CultureInfo> canExecute;
			private readonly Action<CultureInfo> execute;

			public CultureInfoDelegateCommand(Action<CultureInfo> execute) : this(execute, null) { }

			public CultureInfoDelegateCommand(Action<CultureInfo> execute, Predicate<CultureInfo> canExecute)
			{
				if (execute == null)
					throw new ArgumentNullException("execute");

				this.execute = execute;
				this.canExecute = canExecute;
			}

			/// <summary>
			/// The event is forwarded to CommandManager.RequerySuggested, so WPF re-queries
			/// CanExecute on its own input-driven triggers.
			/// </summary>
			public event EventHandler CanExecuteChanged
			{
				add { CommandManager.RequerySuggested += value; }
				remove { CommandManager.RequerySuggested -= value; }
			}

			public bool CanExecute(object parameter)
			{
				return canExecute == null || canExecute((CultureInfo)parameter);
			}

			public void Execute(object parameter)
			{
				CultureInfo ci = new CultureInfo((string)parameter);
				execute(ci);
			}
		}

		internal static class DictionaryEvent
		{
			/// <summary>
			/// Listeners are held through WeakReference so that registering does not keep them
			/// alive. Collected entries are pruned whenever the list is walked.
			/// </summary>
			private static readonly List<WeakReference> listeners = new List<WeakReference>();
			private static readonly object listenersLock = new object();

			internal static void Invoke(DependencyObject sender, DictionaryEventArgs args)
			{
				// Live targets are copied under the lock and called after it is released. A slow
				// ResourceChanged callback therefore does not block other threads that add or
				// remove listeners.
				List<IDictionaryEventListener> strongListeners = new List<IDictionaryEventListener>();

				lock (listenersLock)
				{
					// Iterating a ToList snapshot allows Remove inside the loop without
					// invalidating the enumerator.
					foreach (WeakReference wr in listeners.ToList())
					{
						object target = wr.Target;
						if (target != null)
						{
							strongListeners.Add((IDictionaryEventListener)target);
						}
						else
						{
							listeners.Remove(wr);
						}
					}
				}

				foreach (IDictionaryEventListener listener in strongListeners)
				{
					listener.ResourceChanged(sender, args);
				}
			}

			internal static void AddListener(IDictionaryEventListener listener)
			{
				if (listener == null)
				{
					return;
				}

				// Registration is by reference identity. Adding the same listener twice keeps a
				// single entry.
				bool alreadyRegistered = false;
				lock (listenersLock)
				{
					foreach (WeakReference wr in listeners.ToList())
					{
						object target = wr.Target;
						if (target == null)
						{
							listeners.Remove(wr);
							continue;
						}
						if (target == listener)
						{
							alreadyRegistered = true;
						}
					}
					if (!alreadyRegistered)
					{
						listeners.Add(new WeakReference(listener));
					}
				}
			}

			internal static void RemoveListener(IDictionaryEventListener listener)
			{
				if (listener == null)
				{
					return;
				}

				lock (listenersLock)
				{
					foreach (WeakReference wr in listeners.ToList())
					{
						object target = wr.Target;
						// remove item if no longer valid or same as listener
						if (target == null)
						{
							listeners.Remove(wr);
						}
						else if ((IDictionaryEventListener)target == listener)
						{
							listeners.Remove(wr);
						}
					}
				}
			}

			/// <summary>
			/// Because this is an iterator, the lock stays held from the first MoveNext until
			/// enumeration ends or the enumerator is disposed.
			/// </summary>
			internal static IEnumerable<T> EnumerateListeners<T>()
			{
				lock (listenersLock)
				{
					foreach (WeakReference wr in listeners.ToList())
					{
						object target = wr.Target;
						// remove item if no longer valid
						if (target == null)
						{
							listeners.Remove(wr);
						}

						else if (target is T)
						{
							yield return (T)target;
						}
					}
				}
			}
		}
		#endregion internal Classes

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		internal void RaisePropertyChanged(string property)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
		}
		#endregion INotifyPropertyChanged

		public LocalizeDictionary()
		{
			SetCultureCommand = new CultureInfoDelegateCommand(SetCulture);
			// A global GUI culture change is applied only when an available culture has the same
			// name. That matching instance is assigned, and any other culture is ignored.
			_token = Globals.CultureChangedEvent.Register(CultureEvents.GUI, culture =>
			{
				if (ResxLocalizationProvider.AvailableCultures.Any(c => c.Name == ((CultureInfo)culture).Name))
				{
					Culture = ResxLocalizationProvider.AvailableCultures.First(c => c.Name == ((CultureInfo)culture).Name);
				}
			});
		}

		/// <summary>
		/// Deallocates the resource buffer and translators.
		/// </summary>
		~LocalizeDictionary()
		{
			// Finalizing this instance clears the static caches of both LocalizerExtension and
			// BindingLocalizer, which other extensions share.
			LocalizerExtension.ClearResourceBuffer();
			BindingLocalizer.ClearResourceBuffer();
		}

		public void Dispose()
		{
			_token?.Dispose();
		}

		public static CultureInfo DefaultCultureInfo => CultureInfo.InvariantCulture;

		public CultureInfo Culture
		{
			get
			{
				// If no culture has ever been set, the getter falls back lazily to the invariant
				// culture.
				if (culture == null)
				{
					culture = DefaultCultureInfo;
					}
				return culture;
			}
			set
			{
				if (value == null)
				{
					value = DefaultCultureInfo;
				}

				CultureInfo targetCulture = value;

				// In design mode the requested culture is used as is. Otherwise the loop picks an
				// available culture, for example: requesting "de" with "de-DE" available selects
				// "de-DE", but an exact "de" still wins and stops the loop. Requesting "de-AT"
				// with "de" available keeps "de-AT". Later matches overwrite earlier ones. The
				// invariant culture is skipped unless IncludeInvariantCulture is set.
				if (!GetIsInDesignMode())
				{
					foreach (CultureInfo ci in ResxLocalizationProvider.AvailableCultures)
					{
						if (ci == CultureInfo.InvariantCulture && !IncludeInvariantCulture) continue;

						if (ci.Name == value.Name)
						{
							targetCulture = ci;
							break;
						}

						if (ci.Parent.Name == value.Name)
						{
							// we have found a more specific culture as our current one, so remember it
							targetCulture = ci;
						}
						else if (value.Parent.Name == ci.Name)
						{
							// we are looking for a more specific culture
							targetCulture = value;
						}
					}
				}

				// CultureInfo does not overload ==, so this compares references. A different
				// instance with the same name therefore counts as a change.
				if (culture != targetCulture)
				{
					// A culture that is not available is only logged and is still applied.
					if (targetCulture != null && !ResxLocalizationProvider.AvailableCultures.Contains(targetCulture))
					{
						logger.Error(@"An attempt was made to set LocalizeDictionary.Culture to a value not included in localization");
					}

					culture = targetCulture;

					// Only the thread running the setter gets its CurrentCulture and
					// CurrentUICulture changed.
					if (setCurrentThreadCulture && !GetIsInDesignMode())
					{
						Thread.CurrentThread.CurrentCulture = culture;
						Thread.CurrentThread.CurrentUICulture = culture;
					}
					RaisePropertyChanged(@"Culture");
					// Every registered listener is refreshed with a null sender.
					// LocalizerExtension reacts by recomputing its value.
					DictionaryEvent.Invoke(null, new DictionaryEventArgs(DictionaryEventType.CultureChanged, value));
				}
			}
		}

		public bool IncludeInvariantCulture { get; set; }

		/// <summary>
		/// When this is set, LocalizerExtension.SafeAddItemToResourceBuffer stops adding converted
		/// values to the shared buffer.
		/// </summary>
		public bool DisableCache { get; set; }

		public bool OutputMissingKeys
		{
			get { return outputMissingKeys; }
			set
			{
				if (outputMissingKeys != value)
				{
					outputMissingKeys = value;
				}
			}
		}

		public ICommand SetCultureCommand { get; private set; }

		private bool setCurrentThreadCulture = true;
		
		/// <summary>
		/// A new specific culture is derived from the current name on every read, for example "de"
		/// becomes "de-DE". LocalizerExtension uses it for lookups, cache keys and case conversion.
		/// </summary>
		public CultureInfo SpecificCulture => CultureInfo.CreateSpecificCulture(Culture.ToString());

		public object GetLocalizedObject(string key, CultureInfo culture)
		{
			return ResxLocalizationProvider.GetLocalizedObject(key, culture);
		}

		/// <summary>
		/// Gets whether the application runs in design mode or not.
		/// </summary>
		/// <returns>True if in design mode, otherwise false.</returns>
		public bool GetIsInDesignMode()
		{
			lock (SyncRoot)
			{
				if (_isInDesignMode != null)
				{
					return (bool)_isInDesignMode;
				}

				Dispatcher dispatcher = Dispatcher;

				// When there is no dispatcher or its thread has ended, design mode is cached as
				// false.
				if (dispatcher?.Thread?.IsAlive != true)
				{
					_isInDesignMode = false;
				}
				else if (!dispatcher.CheckAccess())
				{
					try
					{
						// From another thread, the check is marshalled to the dispatcher with a
						// 100 ms limit. A timeout or any exception caches false.
						_isInDesignMode = (bool)dispatcher.Invoke(DispatcherPriority.Normal, TimeSpan.FromMilliseconds(100), new Func<bool>(GetIsInDesignMode));
					}
					catch (Exception)
					{
						_isInDesignMode = false;
					}
				}
				else
				{
					_isInDesignMode = DesignerProperties.GetIsInDesignMode(this);
				}

				return (bool)_isInDesignMode;
			}
		}

		public event EventHandler<MissingKeyEventArgs> MissingKeyEvent;

		/// <summary>
		/// With no handlers, or handlers that leave Reload unset, this returns false.
		/// LocalizerExtension refreshes its target only when a handler set Reload to true.
		/// </summary>
		internal bool OnNewMissingKeyEvent(object sender, string key)
		{
			MissingKeyEventArgs e = new MissingKeyEventArgs(key);

			MissingKeyEvent?.Invoke(sender, e);

			return e.Reload;
		}

		private void SetCulture(CultureInfo c)
		{
			Culture = c;
		}
	}

	public class MissingKeyEventArgs : EventArgs
	{
		public string Key { get; private set; }

		/// <summary>
		/// Reload starts false, and a MissingKeyEvent handler sets it to ask the caller to
		/// recompute its value.
		/// </summary>
		public bool Reload { get; set; }

		public MissingKeyEventArgs(string key)
		{
			Key = key;
			Reload = false;
		}
	}
}
