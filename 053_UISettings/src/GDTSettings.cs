/*
 * Holds the application-level GD&T options: whether extraction is on, the evaluation method and
 * two criteria tolerances. Serialize writes the four fields in a fixed order and the protected
 * constructor reads them back in that same order, so the two must change together. Property
 * setters raise PropertyChanged only on a real change, and the extraction flag and evaluation
 * method also publish ApplicationOptionChanged.
 */
using UI.Settings.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.GDT;
using SettingType = UI.Settings.SettingType;

namespace UI.Settings
{
    /// <summary>
    /// The 1 here matches the highest saved schema the deserializing constructor tests for.
    /// </summary>
    [Setting(SettingType.Application), Blur(nameof(GDTSettings), 1)]
    public class GDTSettings : OverwriteSettingsProfile<GDTSettings>, IGDTProfile, IBlurSerializable
    {
        private bool _enableGDTExtract;
        private GDTEvaluationMethods _gdtEvaluationMethod;
        private double _crossSectionCriteriaTolerance;
        private double _opposedPointsCriteriaTolerance;

        public void Serialize(BlurSerializer s)
        {
            s.Write(_enableGDTExtract);
            s.Write(_gdtEvaluationMethod);
            s.Write(_crossSectionCriteriaTolerance);
            s.Write(_opposedPointsCriteriaTolerance);
        }

        /// <summary>
        /// Reads must follow the order Serialize writes, because a value read out of order shifts
        /// every value after it.
        /// </summary>
        protected GDTSettings(BlurSerializer s)
        {
            _enableGDTExtract = s.ReadBool();
            _gdtEvaluationMethod = s.Read<GDTEvaluationMethods>();
            // Data saved before schema 1 ends here, so the opposed points tolerance takes its
            // restore default.
            _crossSectionCriteriaTolerance = s.ReadDouble();

            //Schema 1
            if (s.GetSavedSchema<GDTSettings>(this) >= 1)
            {
                _opposedPointsCriteriaTolerance = s.ReadDouble();
            }
            else
            {
                // Keep this equal to the value in RestoreDefaults so upgraded and fresh settings
                // agree.
                _opposedPointsCriteriaTolerance = 0.0394;
            }
        }

        public GDTSettings()
        {
            // A new instance starts from the same values an explicit restore gives.
            RestoreDefaults();
        }

        public bool EnableGDTExtract
        {
            get => _enableGDTExtract;
            set
            {
                if (value == _enableGDTExtract)
                {
                    return;
                }
                _enableGDTExtract = value;
                RaisePropertyChanged(nameof(EnableGDTExtract));
                // The event carries a null payload, so subscribers learn only that some option
                // changed; the tolerance setters do not publish it.
                SettingsViewModelBase.Aggregator.GetEvent<ApplicationOptionChanged>().Publish(null);
            }
        }

        public GDTEvaluationMethods GDTEvaluationMethod
        {
            get => _gdtEvaluationMethod;
            set
            {
                if (value == _gdtEvaluationMethod)
                {
                    return;
                }
                _gdtEvaluationMethod = value;
                RaisePropertyChanged(nameof(GDTEvaluationMethod));
                SettingsViewModelBase.Aggregator.GetEvent<ApplicationOptionChanged>().Publish(null);
            }
        }

        public double CrossSectionCriteriaTolerance
        {
            get => _crossSectionCriteriaTolerance;
            set
            {
                // A value that IsEqualWithinTolerance counts as equal to the stored one is
                // dropped, so tiny edits neither store nor notify.
                if (value.IsEqualWithinTolerance(_crossSectionCriteriaTolerance))
                {
                    return;
                }
                _crossSectionCriteriaTolerance = value;
                RaisePropertyChanged(nameof(CrossSectionCriteriaTolerance));
            }
        }

        public double OpposedPointsCriteriaTolerance
        {
            get => _opposedPointsCriteriaTolerance;
            set
            {
                if (value.IsEqualWithinTolerance(_opposedPointsCriteriaTolerance))
                {
                    return;
                }
                _opposedPointsCriteriaTolerance = value;
                RaisePropertyChanged(nameof(OpposedPointsCriteriaTolerance));
            }
        }

        /// <summary>
        /// Assigns the fields directly, bypassing the setters, so a restore raises no
        /// PropertyChanged and publishes no event.
        /// </summary>
        public void RestoreDefaults()
        {
            _enableGDTExtract = true;
            _gdtEvaluationMethod = GDTEvaluationMethods.ASME2018;
            _crossSectionCriteriaTolerance = 0.0394;
            _opposedPointsCriteriaTolerance = 0.0394;
        }
    }
}
