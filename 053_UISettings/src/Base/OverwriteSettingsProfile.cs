using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using GARSALIA.Core;
using UI.Interfaces;

namespace UI.Settings.Base
{
    /// <summary>
    /// Each TSettingsClass gets one lazily loaded, shared instance that saves itself whenever one
    /// of its properties changes.
    /// </summary>
    public abstract class OverwriteSettingsProfile<TSettingsClass> : SettingsViewModelBase, ISettingsSchema
        where TSettingsClass : class, ISettingsSchema, IBlurSerializable, new()
    {
        protected static TSettingsClass _instance = null;
        static bool _isNew = true;
        static readonly object _locker = new object();
        bool _diskIsNewer;
        static bool _staticInstanceIsSet = false;
        // Write time of the settings file when the instance was loaded or last saved.
        static DateTime _loadedFileTime = DateTime.MinValue;

        // ReSharper disable once StaticMemberInGenericType
        public static TSettingsClass Instance 
        {
            get
            {
                // Loads the instance on the first access; later accesses return the cached one.
                _instance = GetInstance(_instance);

                // Registration with the injection service happens once, on the first access.
                if (_staticInstanceIsSet == false)
                {
                    _staticInstanceIsSet = true;
                    (_instance as IRegisterWithInjectionService)?.Register();
                }

                return _instance;
            }
        }
        public static string FilePath => JsonSettingsManager.BuildFileName<TSettingsClass>();

        // ReSharper disable once StaticMemberInGenericType
        public static bool IsNew {
            get {
                // Forces the load, since _isNew is only meaningful once the instance has been
                // retrieved.
                if (_instance == null)
                    _ = Instance;
                return _isNew;
            }
            private set => _isNew = value;
        }

        public virtual bool LoadNew(ulong oldSchema) => false;

        // ReSharper disable once MemberCanBeProtected.Global
        public virtual ulong FileSchema { get; protected set; }
        public bool DiskIsNewer { 
            get
            {
                // The file on disk is newer when it was written after this instance was loaded or
                // last saved (for example by another running copy of the program).
                if (!_diskIsNewer && File.Exists(FilePath) && File.GetLastWriteTimeUtc(FilePath) > _loadedFileTime)
                    _diskIsNewer = true;
                return _diskIsNewer;
            }
            set => _diskIsNewer = value;
        }

        /// <summary>
        /// Raised by Reload with the dropped instance as sender, so objects that hold it can take
        /// up the new Instance.
        /// </summary>
        // ReSharper disable once StaticMemberInGenericType
        public static event EventHandler Reloaded;

        /// <summary>
        /// Drops the cached instance, so the next read of Instance loads the settings file again
        /// (or the defaults when the file has been deleted).
        /// </summary>
        public static void Reload()
        {
            TSettingsClass dropped;
            lock (_locker)
            {
                dropped = _instance;
                _instance = null;
            }
            Reloaded?.Invoke(dropped, EventArgs.Empty);
        }

        static DateTime FileTime() => File.Exists(FilePath) ? File.GetLastWriteTimeUtc(FilePath) : DateTime.MinValue;

        protected static TSettingsClass GetInstance(TSettingsClass instance)
        {
            if (instance == null)
            {
                var tempInstance = null as TSettingsClass;
                var type = typeof(TSettingsClass);
                // Types not marked serializable go through JsonSettingsManager, while serializable
                // types go through SettingsManager.
                if (type.IsSerializable == false)
                {
                    IsNew = !JsonSettingsManager.RetrieveSettings<TSettingsClass>(out tempInstance);
                    if (tempInstance != null && type.GetInterface(typeof(INotifyPropertyChanged).FullName) != null && !(tempInstance is IManuallySave))
                    {
                        // The auto-save watches only public instance properties that can be both
                        // read and written.
                        var propInfo = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy)
                            .Where(p => p.CanRead && p.CanWrite).Select(p => p.Name).ToList();
                        Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(ev => (tempInstance as INotifyPropertyChanged).PropertyChanged += ev, ev => (tempInstance as INotifyPropertyChanged).PropertyChanged -= ev)
                                  .Where(args => propInfo.Any(p => p == args.EventArgs.PropertyName))
                                  .Subscribe(args => Save());
                    }
                }
                else
                {
                    IsNew = !SettingsManager.RetrieveSettings(out tempInstance);

                    if (tempInstance != null && type.GetInterface(typeof(INotifyPropertyChanged).FullName) != null && !(tempInstance is IManuallySave))
                    {
                        List<System.Reflection.PropertyInfo> propInfo = null;
                        if (type.GetCustomAttribute<FilteredSaveAttribute>() != null)
                        {
                            // With FilteredSave, only properties that carry custom attributes
                            // trigger a save.
                            propInfo = type.GetProperties().Where(p => p.CustomAttributes.Any()).ToList();
                        }
                        else
                        {
                            propInfo = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).ToList();
                        }
                        Observable.FromEventPattern<PropertyChangedEventArgs>(tempInstance, "PropertyChanged")
                                  .Where(args => propInfo.Any(p => p.Name == args.EventArgs.PropertyName))
                                  .Subscribe(args => Save());
                    }
                }

                // The subscription above is never disposed, so it lasts as long as the instance
                // does.
                instance = tempInstance;
                // What was just loaded is as new as the file, whatever flag the file carried.
                _loadedFileTime = FileTime();
                if (instance != null)
                    instance.DiskIsNewer = false;
            }

            return instance;
        }

        public static void Save()
        {
            // Does nothing until the instance has been loaded. The lock serializes saves from
            // concurrent property changes.
            if (_instance != null)
                lock (_locker)
                {
                    if(typeof(TSettingsClass).IsSerializable == false)
                        JsonSettingsManager.SaveSettings(Instance, out var _);
                    else
                        SettingsManager.SaveSettings(Instance, out var _);
                    _loadedFileTime = FileTime();
                    Instance.DiskIsNewer = false;
                    IsNew = false;
                }
        }
    }
}
