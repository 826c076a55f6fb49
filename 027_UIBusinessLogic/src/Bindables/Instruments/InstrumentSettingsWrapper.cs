/*
 * Wraps one setting name for display as a translated Name, plus a command that applies it through
 * the given callback. CreateSettingsWrappers builds one wrapper per string and returns an empty
 * list when given null.
 */
using GARSALIA.Instruments;
using GARSALIA.Logging;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Settings;
using UI.Settings.Base;
using GarsaliaLog = GARSALIA.Logging.LogItFactory;
using GarsaliaLogger = GARSALIA.Logging.ILogIt;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class InstrumentSettingsWrapper : RefreshableVmBase
    {
        public InstrumentSettingsWrapper(string setting, Action<string> setSettings)
        {
            _setting = setting;
            _setSettings = setSettings;
        }

        private readonly string _setting;
        private readonly Action<string> _setSettings;

        public string Name => _setting.Translate();

        /// <summary>
        /// A new command is created on each read. The callback runs on a thread-pool thread, and
        /// the click returns without waiting for it.
        /// </summary>
        public ICommand SetSetting => new DelegateCommand(() =>
        {
            _ = Task.Run(() => _setSettings(_setting));
        });
        public static List<InstrumentSettingsWrapper> CreateSettingsWrappers(List<string> settings, Action<string> setSettings)
        {
            var returnList = new List<InstrumentSettingsWrapper>();
            if (settings != null)
            {
                foreach (var set in settings)
                {
                    returnList.Add(new InstrumentSettingsWrapper(set, setSettings));
                }
            }
            return returnList;
        }

        /// <summary>
        /// Name is translated on each read, so raising the change after a culture switch makes
        /// bindings show the new language.
        /// </summary>
        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            this.RaisePropertyChanged(nameof(Name));
        }
    }
}
