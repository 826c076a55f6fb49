/*
 * Holds per-project text fields, a projection option, the display units and a GD&T profile, and
 * serializes the text fields and the option. SetFacade supplies the units formatter and the GD&T
 * profile from the facade, and any change to the formatter refreshes every toy view model. Setters
 * raise ProjectSettingsChanged only on real changes.
 */
using System;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Data.Metrology;
using GARSALIA.Core;
using System.ComponentModel;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic
{
    [Blur("ProjectSettings", 1)]
    public class ProjectSettings : GarsaliaLightVmBase, IProjectSettings, IBlurSerializable
    {
        #region Constructor

        private IFacade _facade;
        public ProjectSettings(IFacade facade)
        {
            SetFacade(facade);
        }

        #region SerializationRegion

        public void Serialize(BlurSerializer s)
        {
            // Field order is the file format: the protected constructor reads the same four
            // strings, then the bool.
            s.Write(_userName);
            s.Write(_jobName);
            s.Write(_partNumber);
            s.Write(_serialNumber);
            s.Write(_matchFaceDirectionForProjection);
        }
        /// <summary>
        /// This constructor doesn't set the facade, units or GD&amp;T profile; SetFacade has to run
        /// before anything uses them.
        /// </summary>
        protected ProjectSettings(BlurSerializer s)
        {
            int schem = s.GetSavedSchema<ProjectSettings>(this);
            _userName = s.ReadString();
            _jobName = s.ReadString();
            _partNumber = s.ReadString();
            _serialNumber = s.ReadString();
            // Only schema 1 and later wrote the flag; older data leaves it false.
            if (schem >= 1)
            {
                _matchFaceDirectionForProjection = s.ReadBool();
            }
        }
        #endregion

        public void SetFacade(IFacade facade)
        {
            _facade = facade;
            // Takes the formatter from the facade's building converter and listens to it, so any
            // unit change refreshes the toy view models.
            ProjectUnits = _facade.Building.Converter.DisplayFormatter;
            ProjectUnits.PropertyChanged += ProjectUnits_PropertyChanged;


            // Each call builds a new GD&T profile bound to this facade.
            GDTProfile = new GDTProfile(facade);
        }
        #endregion

        #region Interface Members
        public IGDTProfile GDTProfile { get; private set; }

        /// <summary>
        /// Will equal the base unit settings as defined in settings view model
        /// </summary>
        public IDisplayFormatter ProjectUnits { get; private set; }


        /// <summary>
        /// New projects default to the OS account name; deserialized ones take the saved value
        /// instead.
        /// </summary>
        private string _userName = Environment.UserName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value == _userName) return;
                _userName = value;
                // The string fields raise only ProjectSettingsChanged, not PropertyChanged.
                ProjectSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private string _jobName;
        public string JobName
        {
            get { return _jobName; }
            set
            {
                if (value == _jobName) return;
                _jobName = value;
                ProjectSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private string _partNumber;
        public string PartNumber
        {
            get { return _partNumber; }
            set
            {
                if (value == _partNumber) return;
                _partNumber = value;
                ProjectSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private string _serialNumber;
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                if (value == _serialNumber) return;
                _serialNumber = value;
                ProjectSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool _matchFaceDirectionForProjection;
        public bool MatchFaceDirectionForProjection
        {
            get { return _matchFaceDirectionForProjection; }
            set
            {
                if (_matchFaceDirectionForProjection == value)
                    return;
                _matchFaceDirectionForProjection = value;
                // Unlike the string fields, this one raises both PropertyChanged and
                // ProjectSettingsChanged.
                RaisePropertyChanged();
                ProjectSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ProjectSettingsChanged;

        public void SetUnits(IDisplayFormatter newUnits)
        {
            // The handler is detached while DisplayFormatter.SetValues applies newUnits to the
            // current formatter, so no notifications raised during that call trigger a refresh.
            // One refresh then follows, with a null property name.
            ProjectUnits.PropertyChanged -= ProjectUnits_PropertyChanged;
            DisplayFormatter.SetValues(ProjectUnits, newUnits);
            ProjectUnits.PropertyChanged += ProjectUnits_PropertyChanged;
            ProjectUnits_PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        private void ProjectUnits_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _facade.RefreshAllToyVms();
        }

        public void RestoreDefaults()
        {
            // The application settings instance supplies the default units; the user, job, part
            // and serial fields are left as they are.
            SetUnits(OverwriteSettingsProfile<ApplicationSettings>.Instance);
            GDTProfile.RestoreDefaults();
            MatchFaceDirectionForProjection = false;
        }

        #endregion

        #region IDisposable Support

        protected override void OnDispose()
        {
            base.OnDispose();
            // Detaches from the formatter after base disposal; ProjectUnits is null when SetFacade
            // never ran.
            if (ProjectUnits != null)
            {
                ProjectUnits.PropertyChanged -= ProjectUnits_PropertyChanged;
            }
        }
        #endregion



    }
}
