/*
 * Keeps a process-wide licensed flag and raises OnLicenseStateChanged with the new value only when
 * the flag actually changes.
 */
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic
{
    public static class Inspire
    {
        public delegate void LicenseStateChangedEventHandler(bool isLicensed);
        public static event LicenseStateChangedEventHandler OnLicenseStateChanged;
        
        /// <summary>
        /// Starts false, so assigning false before any change fires no event.
        /// </summary>
        static bool _isLicensed;
        public static bool IsLicensed
        {
            get => _isLicensed;
            set
            {
                if (value == _isLicensed)
                {
                    return;
                }

                _isLicensed = value;
                OnLicenseStateChanged?.Invoke(value);
            }
        }
    }
}
