/*
 * Persists a single int setting, LastNoticeDaysLeft, which Serialize writes and the BlurSerializer
 * constructor reads back.
 */
using GARSALIA.Core;
using UI.Settings.Base;

namespace UI.Settings
{
    [Setting(SettingType.Application)]
    [Blur("LicenseState", 0)]
    public class LicenseState : OverwriteSettingsProfile<LicenseState>, IBlurSerializable
    {
        private int _lastNoticeDaysLeft;

        public int LastNoticeDaysLeft
        {
            get => _lastNoticeDaysLeft;
            // Skips unchanged values and raises PropertyChanged but does not call Save, so a new
            // count is persisted only when the profile is saved elsewhere.
            set
            {
                if (value == _lastNoticeDaysLeft)
                {
                    return;
                }

                _lastNoticeDaysLeft = value;
                RaisePropertyChanged(nameof(LastNoticeDaysLeft));
            }
        }

        public LicenseState()
        { }

        protected LicenseState(BlurSerializer s)
        {
            _lastNoticeDaysLeft = s.ReadInt();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_lastNoticeDaysLeft);
        }
    }
}
